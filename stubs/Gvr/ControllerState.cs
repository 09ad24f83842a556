// Stand-in for the Google VR SDK's controller state type, which IControllerProvider names.
namespace Gvr.Internal
{
	class ControllerState { }
}
