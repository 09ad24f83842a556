using UnityEngine;
using Vuforia;

/// <summary>
/// Shows the content under an image target while the camera tracks it and hides it when lost,
/// raising the tracked and lost events with the target object.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	private TrackableBehaviour mTrackableBehaviour;

	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED)
		{
			_SetContentEnabled(true);
			PLEventManager.Notify_CurrentlyTrackedObjectEvent(gameObject);
		}
		else
		{
			_SetContentEnabled(false);
			PLEventManager.Notify_CurrentlyLoseTrackedObjectEvent(gameObject);
		}
	}

	private void _SetContentEnabled(bool value)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = value;
		}
		foreach (Collider c in GetComponentsInChildren<Collider>(true))
		{
			c.enabled = value;
		}
	}
}
