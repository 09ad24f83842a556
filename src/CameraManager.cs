/*
 * Scales a target transform in response to pinch gestures, rather than changing a camera's field
 * of view. Each pinch event moves a target scale up or down in steps of 0.04, clamped to the range
 * 1 to 3. Update then eases _Object's uniform local scale toward that target every frame.
 * videoplayerUI collider events set and clear the target. A tracking-found event switches the
 * target to _Object2, and a tracking-lost event clears it.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	public Transform _Object;
	public Transform _Object2;
	private float _minFOV = 1f;
	private float _maxFOV = 3f;
	private float _defaultFOV = 1f;
	/// <summary>
	/// Target uniform scale shared by every object that becomes the target; it is not reset when
	/// the target changes.
	/// </summary>
	private float _calulatedFOV;
	private float _objectScallVelue ;

	void Awake()
	{
		_calulatedFOV = _defaultFOV;
	}
	
	void Update () 
	{
		if(_Object != null)
		{
			// The interpolation factor Time.deltaTime * 5 closes about 5/60 ≈ 8% of the remaining
			// gap per frame at 60 fps, so the scale converges smoothly instead of snapping.
			_Object.transform.localScale = Vector3.Lerp(_Object.transform.localScale,new Vector3(_calulatedFOV,_calulatedFOV,_calulatedFOV),Time.deltaTime * 5);
		}
	}
	
	void OnEnable()
	{
		InputEventManager.PinchZoomChangeEvent += PinchZoomChangeEvent_Handler;
		videoplayerUI._setObjecttoZoom += _setObjecttoZoom_EH;
		videoplayerUI._removeObjecttoZoom += _removeObjecttoZoom_EH;
		PLEventManager.CurrentlyTrackedObjectEvent += PLEventManager_CurrentlyTrackedObject_EH;
		PLEventManager.CurrentlyLoseTrackedObjectEvent += PLEventManager_CurrentlyLoseTrackedObject_EH;
	}
	
	void OnDisable()
	{
		InputEventManager.PinchZoomChangeEvent -= PinchZoomChangeEvent_Handler;
		videoplayerUI._setObjecttoZoom -= _setObjecttoZoom_EH;
		videoplayerUI._removeObjecttoZoom -= _removeObjecttoZoom_EH;
		PLEventManager.CurrentlyTrackedObjectEvent -= PLEventManager_CurrentlyTrackedObject_EH;
		PLEventManager.CurrentlyLoseTrackedObjectEvent -= PLEventManager_CurrentlyLoseTrackedObject_EH;
	}

	void PLEventManager_CurrentlyLoseTrackedObject_EH (GameObject g)
	{
		// Clearing the target only stops further scaling; the object keeps whatever scale it last
		// reached.
		_Object = null;
	}

	void PLEventManager_CurrentlyTrackedObject_EH (GameObject g)
	{
		if(_Object2 != null)
			_Object = _Object2;
	}

	void _removeObjecttoZoom_EH (Collider collider)
	{
		_Object = null;
	}

	void _setObjecttoZoom_EH (Collider collider)
	{
		_Object = collider.transform;
	}
	
	void PinchZoomChangeEvent_Handler(float someFloatValue)
	{
		updateFOV(someFloatValue);
	}
	
	void updateFOV(float fovValues)
	{
		// Values above 1 lower the target and all others raise it; starting at 1, a value of 1.2
		// gives 0.96, which the clamp returns to 1.
		_calulatedFOV += (fovValues > 1)? -0.04f : 0.04f;
		_calulatedFOV = Mathf.Clamp(_calulatedFOV, _minFOV, _maxFOV);
		
	}
	
	void resetFOV()
	{
		// The target returns to 1, and Update then eases the current object back toward that
		// scale.
		_calulatedFOV = _defaultFOV;
	}
	
}
