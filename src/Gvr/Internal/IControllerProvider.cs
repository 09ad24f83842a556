/*
 * A contract for a source that fills a controller state and follows pause and resume.
 */
using UnityEngine;

namespace Gvr.Internal
{
    interface IControllerProvider
    {
        void ReadState(ControllerState outState);
        void OnPause();
        void OnResume();
    }
}
