/*
 * Turns touches into gestures on objects tagged "Trackable": one finger selects, then horizontal
 * movement rotates about y, while holding still over a second pans the grandparent across layer 8.
 * A release without a gesture is a tap that may open an info panel. Two fingers broadcast a
 * per-frame pinch ratio through InputEventManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WelraVel.Inputs
{
	public class TouchPinchManager : MonoBehaviour
	{
		private Touch [] _touches;
		private Touch _firstTouch;
		private Touch _secondTouch;
		private Touch _firstTouchRotation;
		private Touch _firstCoommonTouch;
		
		private float _initialPinchDistance;
		private float _currentPinchDistance;
		private float _initialRotationValue;
		private float _currentRotationValue;
		private float _movedRotationValue;
		
		private bool _isPinchActive;
		private bool _isRotationActive;
		
		//Common Raycast Related things
		private Ray ray;
		private Collider _raycastInfoObject;
		
		public Transform _object;
		/// <summary>
		/// Rotation step target in degrees: +20, -20 or 0, set by the rotation region and eased in
		/// at the top of Update.
		/// </summary>
		private float _targetUpdateValue;

		private Transform _movingObject;

		private bool _isFirstTouchActive;
		private bool _isRotateStart;
		private bool _isPaningStart;
		private bool _canOpenInfo;

		private float timer;

		private float _touchTimer1;
		private float _touchTimer2;

		private float _deltaXvalue;
		private float _deltaYvalue;

		public Sprite _rotaionImage;
		public Sprite _ZoomImage;
		public Sprite _directionImage;
		public GameObject _infoicon;

		public GameObject _infoPanel;
		public Text _infoTitle;
		public Text _infoDesc;

		EventSystem _eventSystem;

		// Use this for initialization
		void Start () {
			_eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
			_infoPanel.SetActive(false);
			
			timer = 0;
		}

		void Update()
		{
			// Touches over UI are left to the UI; the parameterless check covers the mouse, the
			// fingerId one the first touch.
			if(_eventSystem.IsPointerOverGameObject() || (Input.touches.Length > 0 && _eventSystem.IsPointerOverGameObject(Input.touches[0].fingerId)))
				return;

			if(_object != null)
			{				
				if(_isRotateStart && Input.touches.Length > 0)
				{
					// Eases the y angle toward current plus target by 6 × deltaTime; with target
					// 20 and deltaTime 0.016 that is about 1.9 degrees this frame.
					_object.transform.localRotation = Quaternion.Euler(0,Mathf.Lerp(_object.transform.localEulerAngles.y,_object.transform.localEulerAngles.y+_targetUpdateValue,Time.deltaTime * 6f),0);
				}
			}

			_touches = Input.touches;

			if (_touches.Length <= 0)
				return;

			#region Common Raycasting Start

			_firstCoommonTouch = _touches[0];

			if(_touches.Length == 1 && _firstCoommonTouch.phase == TouchPhase.Began)
			{
				_touchTimer1 = Time.realtimeSinceStartup;
			}

			if(_touches.Length == 1 && _touches.Length < 2 && !_isPaningStart && !_isRotateStart)
			{
				ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;

				// _isFirstTouchActive blocks a new selection until the touch ends; the start x
				// becomes the rotation baseline.
				if (Physics.Raycast(ray,out hit) && !_isFirstTouchActive && hit.transform.tag == "Trackable") {
					_object = hit.transform;
					_isFirstTouchActive = true;
					timer = 0;
					_initialRotationValue = _firstCoommonTouch.position.x;
					_movedRotationValue = 0;
					_currentRotationValue = 0;

					_raycastInfoObject = hit.collider;
					
					_canOpenInfo = false;
				}

				if(_isFirstTouchActive)
				{
					_deltaXvalue = Mathf.Abs(_firstCoommonTouch.deltaPosition.x);
					_deltaYvalue = Mathf.Abs(_firstCoommonTouch.deltaPosition.y);

					// A horizontal move over 2 pixels starts rotation; otherwise stillness
					// accumulates, and after 1 second panning moves the object's grandparent,
					// which must exist. Once either starts, this block is skipped.
					if(_firstCoommonTouch.phase == TouchPhase.Moved && _deltaXvalue > 2f)
					{
						_isRotateStart = true;
						timer = 0;
					}
					else{
						timer += Time.deltaTime;
						if(timer > 1f)
						{
							_isPaningStart = true;
							_movingObject = _object.parent.parent.transform;

						}
					}
				}
			}

			if(_firstCoommonTouch.phase == TouchPhase.Ended || _firstCoommonTouch.phase == TouchPhase.Canceled)
			{
				// Sent on every release; the info tap is tried only when no gesture ran.
				PLEventManager.Notify_VideoClickEvent(_firstCoommonTouch.position);

				if(!_isRotateStart && !_isPaningStart && !_isPinchActive)
				{
					tap(_raycastInfoObject != null ? _raycastInfoObject.GetComponent<ObjectInfoScript>() : null);
				}
				_isRotateStart = false;
				_isPaningStart = false;
				_isFirstTouchActive = false;
				_raycastInfoObject = null;
				timer = 0;
			}
			#endregion Common Raycasting End

			#region Pan start
			if(_isPaningStart)
			{
				ray = Camera.main.ScreenPointToRay(_firstCoommonTouch.position);
				RaycastHit hit;
				// Mask 256 is layer 8 only, up to 1000 units; the anchor eases 15 × deltaTime
				// toward the hit point.
				if(Physics.Raycast(ray,out hit,1000f,256))
				{
					_movingObject.position = Vector3.Lerp(_movingObject.position,hit.point,Time.deltaTime * 15f);
				}
			}
			#endregion Pan End

			#region Rotation Start
			if(_isRotateStart && _firstCoommonTouch.phase == TouchPhase.Moved)
			{
				_movedRotationValue = _firstCoommonTouch.position.x;
				// Every 3 pixels of drag is one unit; past ±3 a ±20 step is set and the baseline
				// resets, e.g. start 100, now 88 gives 4, so +20. Dragging left turns positive.
				_currentRotationValue = (_initialRotationValue - _movedRotationValue)/3;

				if(_currentRotationValue > 3f || _currentRotationValue < -3f)
				{
					_targetUpdateValue = _currentRotationValue > 3f ? 20f : -20f;
					_initialRotationValue = _movedRotationValue;
				}
				else
				{
					_targetUpdateValue = 0f;
				}
			}
			#endregion Rotation End

			#region Pinch Start
			if(_touches.Length == 2)
			{
				_firstTouch = _touches[0];
				_secondTouch = _touches[1];

				if(!_isPinchActive)
				{
					_isRotationActive = false;
					_targetUpdateValue = 0f;
					_initialPinchDistance = getDistance();
					_isPinchActive = true;
				}
				
				// Either finger lifting ends the pinch; the return below then skips the ratio for
				// this frame.
				if(_firstTouch.phase == TouchPhase.Ended || _firstTouch.phase == TouchPhase.Canceled || _secondTouch.phase == TouchPhase.Ended || _secondTouch.phase == TouchPhase.Canceled)
				{
					_isPinchActive = false;
					_isRotationActive = false;
				}
				
				if(!_isPinchActive)
					return;
				
				_currentPinchDistance = getDistance();
				
				if(_firstTouch.phase == TouchPhase.Moved && _secondTouch.phase == TouchPhase.Moved)
				{
					Debug.Log("zoomRatio:::"+_initialPinchDistance/_currentPinchDistance);
					// Previous over current distance, so spreading gives below 1, e.g. 200 to 250
					// is 0.8; the baseline then moves, so each event covers one frame.
					InputEventManager.Notify_PinchZoomChangeEvent(_initialPinchDistance/_currentPinchDistance);
					_initialPinchDistance = _currentPinchDistance;
				}
			}
			#endregion Pinch End
		}
		
		private float getDistance()
		{
			return Vector3.Distance(_firstTouch.position,_secondTouch.position);
		}
		
		public void closeButton()
		{
			// Hides the panel if shown; the info icon hidden by tap is not re-enabled here.
			if(_infoPanel.activeSelf)
			{
				_infoPanel.SetActive(false);
			}
		}

		private void tap(ObjectInfoScript objectScript)
		{
			// Opens only for a touch under 0.2 seconds from its start, with the panel closed and
			// an object allowing info; the description is reset to its anchored origin.
			_touchTimer2 = Time.realtimeSinceStartup;
			if(_touchTimer2 - _touchTimer1 < 0.2f && !_infoPanel.activeSelf && objectScript != null && objectScript._canShowInfo)
			{
				_infoicon.SetActive(false);
				_infoPanel.SetActive(true);

				_infoTitle.text = objectScript._titel;
				_infoDesc.text =  objectScript._description;

				_infoDesc.rectTransform.anchoredPosition3D = new Vector3(0,0,0);

			}

			_raycastInfoObject = null;
		}


	}
}
