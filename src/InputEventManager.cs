/*
 * Relays a pinch ratio from any caller to every subscriber of PinchZoomChangeEvent; with none
 * subscribed, the call does nothing.
 */
using UnityEngine;

public class InputEventManager {
	public delegate void EventsWithFloatParam(float someFloatValue);
	public static event EventsWithFloatParam PinchZoomChangeEvent;

	public static void Notify_PinchZoomChangeEvent (float pinchZoomValue) {
		if(PinchZoomChangeEvent != null)
			PinchZoomChangeEvent(pinchZoomValue);
	}
}
