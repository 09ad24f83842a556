/*
 * Controls AR video playback for tracked markers. When a marker is found, its MediaPlayerCtrl
 * becomes the proxy player and, if it autoplays, also the current player. _ConditionalHandleTap
 * then plays at once, runs a 3-2-1 countdown first, or shows the end view if the video has
 * finished. Taps arrive as VideoClickEvent positions, are ray-cast to a play button and toggled
 * through HandleTap's state switch. Losing the marker pauses every playing player, stops the
 * countdown and retry coroutines and hides the overlay UI.
 */
using UnityEngine;
using System.Collections;

public class videoplayerUI : MonoBehaviour
{

    public delegate void ZoomObject(Collider collider);

    public static event ZoomObject _setObjecttoZoom;
    public static event ZoomObject _removeObjecttoZoom;

    [SerializeField]
    private CameraManager _camManager;

    [SerializeField]
    private WelraVel.Inputs.TouchPinchManager tpmRef;
    [SerializeField]
    private GameObject _showroomBtn;
    [SerializeField]
    private GameObject _bookADemoPnl;
    [SerializeField]
    private GameObject _ColorPnl;
    [SerializeField]
    private GameObject _toggleInfoMarkerIcon;
    [SerializeField]
    private GameObject _replayVideoBtn;
    [SerializeField]
    private GameObject _skipVideoBtn;
    [SerializeField]
    private InfoBoxToggler _infoBoxTogglerRef;


    /// <summary>
    /// The player that taps and automatic playback act on; set to null when a marker is lost.
    /// </summary>
    private MediaPlayerCtrl _currentMediaPlayer;
    /// <summary>
    /// The player on the most recently found marker; it survives a lose event, unlike
    /// _currentMediaPlayer, so replay and skip can still reach it.
    /// </summary>
    private MediaPlayerCtrl _proxyMediaPlayer;  
    private Vector3 _scaledval;
    private float _videoAspact;
    /// <summary>
    /// Screen position of the last tap, written by PLEventManager_VideoClick_EH just before it
    /// calls HandleTap.
    /// </summary>
    private Vector2 mTouchStartPos;

    private Collider[] _allColliders;
    private bool _isLoading;
    private Transform _tempObj;

    void start()
    {
    }

	void Update () {		
		if(_tempObj!=null && _isLoading)
		{
			_tempObj.Rotate(new Vector3(0,0,10f));
		}
	}

    /// <summary>
    /// With isautoplay true it acts on _currentMediaPlayer without a ray cast (countdown end, retry
    /// or an already-played video); with false it uses the player under the last tap.
    /// </summary>
    void HandleTap(bool isautoplay)
    {
        // A tap that hits no player leaves the current one and its countdown as they are.
        MediaPlayerCtrl _pickedMediaPlayer = isautoplay ? null : this.PickVideo(mTouchStartPos);
        if (!isautoplay && _pickedMediaPlayer == null) return;
        // Stopping any pending countdown first means a tap during 3-2-1 starts playback now, and
        // the countdown cannot toggle the player again when it ends.
        cancelHandleTaproutine();
        if (!isautoplay)
        {
            _currentMediaPlayer = _pickedMediaPlayer;
        }

        if (_currentMediaPlayer != null)
        {
            if (GD._ismute)
            {
                _currentMediaPlayer.SetVolume(0);
            }
            else
            {
                _currentMediaPlayer.SetVolume(1);
            }
            // _status is only logged; the branch taken depends on _state alone.
            MediaPlayerCtrl.MEDIAPLAYER_STATE _state = _currentMediaPlayer.GetCurrentState();
            MediaPlayerCtrl.MEDIAPLAYER_STATE _status = _currentMediaPlayer.FetchCurrentStatus();
            Debug.Log("State  ::  " + _state+", Status  ::  "+_status);            
           
            if (_state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED || _state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY || _state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
                PauseOtherVideos(_currentMediaPlayer);
                if (GD._isInternetAvailable || !_currentMediaPlayer.m_strFileName.Contains("http://"))
                {                    
                    _currentMediaPlayer._playButtonIcon.gameObject.SetActive(false);
                    if (GD._ismute)
                    {
                        _currentMediaPlayer.SetVolume(0);
                    }
                    else
                    {
                        _currentMediaPlayer.SetVolume(1);
                    }
                    _currentMediaPlayer.Play();
                    // Once set, later automatic starts in _ConditionalHandleTap skip the
                    // countdown.
                    _currentMediaPlayer._wasPlayedOnce = true;
                }
                else
                {
                    _currentMediaPlayer.Stop();
                }
            }
            else if (_state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                // A finished video is rewound to 0 before playing, so tapping at the end restarts
                // it.
                PauseOtherVideos(_currentMediaPlayer);
                if (GD._ismute)
                {
                    _currentMediaPlayer.SetVolume(0);
                }
                else
                {
                    _currentMediaPlayer.SetVolume(1);
                }
                _currentMediaPlayer.SeekTo(0);
                _currentMediaPlayer.Play();
                _currentMediaPlayer._wasPlayedOnce = true;
            }
            else if (_state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {

                // Tapping a playing video pauses it, keeps the position in _seekPoint and shows
                // the play icon again.
                _currentMediaPlayer.Pause();
                _currentMediaPlayer._seekPoint = _currentMediaPlayer.GetSeekPosition();
                _currentMediaPlayer._playButtonIcon.gameObject.SetActive(true);
            }
            else if (_state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
            {
                // The player is not loaded yet, so _ConditionalHandleTap is retried every 0.5
                // seconds; the chain repeats until the state changes, a tap cancels it or the
                // marker is lost.
                cancelHandleTaproutine();
                StartCoroutine("callAgainHandleTap");
            }
            else if (_state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {            	
                _currentMediaPlayer.UnLoad();
            }
        }
    }

	/// <summary>
	/// String-started coroutines can be stopped only by the same name, so both are stopped that
	/// way; the countdown label is blanked with a single space.
	/// </summary>
	void cancelHandleTaproutine()
	{
		StopCoroutine ("callAgainHandleTap");
		StopCoroutine ("DelayedHandleTap");
		if(_currentMediaPlayer!=null)
		{
			_currentMediaPlayer._countdownText.text=" ";
		}
	}


	IEnumerator callAgainHandleTap()
	{
		yield return new WaitForSeconds (0.5f);
		_ConditionalHandleTap ();
	}

	/// <summary>
	/// Shows the play button and icon, counts 3, 2, 1 at one-second steps on the player's label,
	/// then blanks it and plays through HandleTap(true), about three seconds in all.
	/// </summary>
	IEnumerator DelayedHandleTap()
	{
        _currentMediaPlayer._playButton.gameObject.SetActive(true);
        _currentMediaPlayer._playButtonIcon.gameObject.SetActive(true);
		_currentMediaPlayer._countdownText.text="3";
		yield return new WaitForSeconds (1f);
		_currentMediaPlayer._countdownText.text="2";
		yield return new WaitForSeconds (1f);
		_currentMediaPlayer._countdownText.text="1";
		yield return new WaitForSeconds (1f);
		_currentMediaPlayer._countdownText.text=" ";
		HandleTap (true);
	}

	/// <summary>
	/// Needs a non-null _currentMediaPlayer. An unfinished video hides its 3D object, restores the
	/// video surface and play collider and leaves only Skip in the overlay; a finished one goes
	/// straight to the end view.
	/// </summary>
	void _ConditionalHandleTap()
	{
		if (!_currentMediaPlayer._IsVideoFinishedPlaying) 
		{
			if (_currentMediaPlayer._3DObject != null) 
			{
				_currentMediaPlayer._3DObject.gameObject.SetActive (false);
				_currentMediaPlayer._playButton.GetComponent<BoxCollider>().enabled = true;
				_currentMediaPlayer.GetComponent<MeshRenderer>().enabled = true;
				_showroomBtn.SetActive (false);
				_ColorPnl.SetActive (false);
				_toggleInfoMarkerIcon.SetActive (false);
				_replayVideoBtn.SetActive (false);
				_skipVideoBtn.SetActive (true);
			}

			// A player started before plays immediately; a first showing gets the countdown.
			if (_currentMediaPlayer._wasPlayedOnce) 
			{
				HandleTap (true);
			} 
			else 
			{
				StartCoroutine ("DelayedHandleTap");
			}
		} 
		else 
		{
			PLEventManager_VideoReachedEnd_EH ();
		}
	}

    /// <summary>
    /// Attached while enabled and detached in OnDisable, since PLEventManager's events are static
    /// and outlive this component.
    /// </summary>
    void OnEnable()
    {
        PLEventManager.CurrentlyLoseTrackedObjectEvent += PLEventManager_CurrentlyLoseTrackedObject_EH;
        PLEventManager.CurrentlyTrackedObjectEvent += PLEventManager_CurrentlyTrackedObject_EH;
        PLEventManager.VideoClickEvent += new PLEventManager.EventsWithVector2Params(PLEventManager_VideoClick_EH);
        PLEventManager.MuteInGamePlay += new PLEventManager.EventsWithoudParams(PLEventManager_MuteInGamePlay_EH);
        PLEventManager.UnMuteInGamePlay += new PLEventManager.EventsWithoudParams(PLEventManager_UnMuteInGamePlay_EH);
        PLEventManager.VideoReachedEnd += new PLEventManager.EventsWithoudParams(PLEventManager_VideoReachedEnd_EH);

    }
    void OnDisable()
    {
        PLEventManager.CurrentlyLoseTrackedObjectEvent -= PLEventManager_CurrentlyLoseTrackedObject_EH;
        PLEventManager.CurrentlyTrackedObjectEvent -= PLEventManager_CurrentlyTrackedObject_EH;
        PLEventManager.VideoClickEvent -= new PLEventManager.EventsWithVector2Params(PLEventManager_VideoClick_EH);
        PLEventManager.MuteInGamePlay -= new PLEventManager.EventsWithoudParams(PLEventManager_MuteInGamePlay_EH);
        PLEventManager.UnMuteInGamePlay -= new PLEventManager.EventsWithoudParams(PLEventManager_UnMuteInGamePlay_EH);
        PLEventManager.VideoReachedEnd -= new PLEventManager.EventsWithoudParams(PLEventManager_VideoReachedEnd_EH);
    }

    /// <summary>
    /// Puts both the current and the proxy player into the end view: pause if playing, point the
    /// camera manager's _Object and _Object2 at the ZoomingObject transform under the 3D object,
    /// show that object, hide the video surface and play collider, and show the Showroom, color,
    /// info marker and Replay controls with Skip hidden. Either player may be null; when both are
    /// set, the proxy's object is assigned to the camera last.
    /// </summary>
    private void PLEventManager_VideoReachedEnd_EH()
    {
        if (_currentMediaPlayer != null)
        {
            if (_currentMediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _currentMediaPlayer.Pause();
            }
            if (_currentMediaPlayer._3DObject != null)
            {
                _camManager._Object2 = _currentMediaPlayer._3DObject.GetComponentInChildren<ZoomingObject>()._zoomingObjectref;
                _camManager._Object = _camManager._Object2;
                _currentMediaPlayer._3DObject.gameObject.SetActive(true);
            }

        }
        if (_proxyMediaPlayer != null)
        {
            if (_proxyMediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _proxyMediaPlayer.Pause();
            }
            if (_proxyMediaPlayer._3DObject != null)
            {
                _camManager._Object2 = _proxyMediaPlayer._3DObject.GetComponentInChildren<ZoomingObject>()._zoomingObjectref;
                _camManager._Object = _camManager._Object2;
                _proxyMediaPlayer._3DObject.gameObject.SetActive(true);
            }

        }
        if(_infoBoxTogglerRef!=null)
        {
            _infoBoxTogglerRef._ResumeAsIs();
        }
        _showroomBtn.SetActive(true);
        if (_currentMediaPlayer != null)
        {
            _currentMediaPlayer.GetComponent<MeshRenderer>().enabled = false;
            _currentMediaPlayer._playButton.GetComponent<BoxCollider>().enabled = false;		
        }
        if(_proxyMediaPlayer!=null)
        {
            _proxyMediaPlayer.GetComponent<MeshRenderer>().enabled = false;
            _proxyMediaPlayer._playButton.GetComponent<BoxCollider>().enabled = false;
        }
        _ColorPnl.SetActive(true);
        _toggleInfoMarkerIcon.SetActive(true);
        _replayVideoBtn.SetActive(true);
        _skipVideoBtn.SetActive(false);
    }

    /// <summary>
    /// Affects every MediaPlayerCtrl in the scene; GD._ismute is not changed here, and HandleTap
    /// reads it on the next play.
    /// </summary>
    private void PLEventManager_UnMuteInGamePlay_EH()
    {
        MediaPlayerCtrl[] _allPLayers = FindObjectsOfType<MediaPlayerCtrl>();  
        foreach (MediaPlayerCtrl _var in _allPLayers)
        {                        
            _var.SetVolume(1);            
        }
    }

    private void PLEventManager_MuteInGamePlay_EH()
    {
        MediaPlayerCtrl[] _allPLayers = FindObjectsOfType<MediaPlayerCtrl>();        
        foreach (MediaPlayerCtrl _var in _allPLayers)
        {
            _var.SetVolume(0);            
        }
    }
    /// <summary>
    /// Shows the info button when an ObjectInfoScript allows it, records the marker's player as the
    /// proxy and starts automatic playback if it autoplays. If it doesn't autoplay,
    /// _currentMediaPlayer keeps its old value, which is null after a lose event.
    /// </summary>
    private void PLEventManager_CurrentlyTrackedObject_EH(GameObject g)
    {
        if (g.GetComponentInChildren<ObjectInfoScript>() != null && g.GetComponentInChildren<ObjectInfoScript>()._canShowInfo)
        {
            PrefabBank._infobtn.SetActive(true);
        }
        if (g.GetComponentInChildren<MediaPlayerCtrl>() != null)
        {
            MediaPlayerCtrl _proxymedia = g.GetComponentInChildren<MediaPlayerCtrl>();
            _proxyMediaPlayer = _proxymedia;
		if (_proxymedia.m_bAutoPlay)
		{
			_currentMediaPlayer = _proxymedia;
					_ConditionalHandleTap();
		}

            if (_currentMediaPlayer != null)
            {
                Debug.Log("Currently tracked   ::   " + g.name);
                if (_currentMediaPlayer._noInternetIcon != null)
                {
                    _currentMediaPlayer._noInternetIcon.gameObject.SetActive(true);
                }
                _currentMediaPlayer._playButton.gameObject.SetActive(true);
            }
     
        }
        if (_bookADemoPnl != null)
        {
            _bookADemoPnl.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike cancelHandleTaproutine this leaves the countdown label as is before
    /// _currentMediaPlayer is cleared.
    /// </summary>
    private void PLEventManager_CurrentlyLoseTrackedObject_EH(GameObject g)
    {

        if (tpmRef._infoPanel.activeSelf)
        {
            tpmRef._infoPanel.SetActive(false);
        }
        if (PrefabBank._infobtn.activeSelf)
        {
            PrefabBank._infobtn.SetActive(false);
        }
        StopCoroutine("DelayedHandleTap");
        StopCoroutine("callAgainHandleTap");
        _currentMediaPlayer = null;
        MediaPlayerCtrl[] _allPLayers = FindObjectsOfType<MediaPlayerCtrl>();
        foreach (MediaPlayerCtrl _var in _allPLayers)
        {
            if (_var.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                // Every playing player in the scene keeps its position in _seekPoint, not only the
                // current one.
                _var._seekPoint = _var.GetSeekPosition();
                _var.Pause();
            }
            if (_var._noInternetIcon != null)
            {
                _var._noInternetIcon.gameObject.SetActive(false);
            }

        }
        if (_bookADemoPnl != null)
        {
            _bookADemoPnl.SetActive(false);
        }
        _showroomBtn.SetActive(false);
        _ColorPnl.SetActive(false);
        _toggleInfoMarkerIcon.SetActive(false);
        _replayVideoBtn.SetActive(false);
        _skipVideoBtn.SetActive(false);
        if (_infoBoxTogglerRef != null)
        {
            _infoBoxTogglerRef._ForcefullyHide();
        }
    }

    private void PLEventManager_VideoClick_EH(Vector2 pos)
    {
        mTouchStartPos = pos;
        HandleTap(false);
    }

    /// <summary>
    /// Casts a ray up to 10000 units from the first Camera under the Vuforia AR camera and returns
    /// the player of the EMTPlayButton it hits, or null. Only the nearest collider counts, so
    /// anything in front of the button blocks the tap; a hit also marks the player as played once.
    /// </summary>
    private MediaPlayerCtrl PickVideo(Vector3 screenPoint)
    {
       
        GameObject cam = Vuforia.VuforiaManager.Instance.ARCameraTransform.gameObject;

        Camera[] cams = cam.GetComponentsInChildren<Camera>();
        Ray ray = cams[0].ScreenPointToRay(screenPoint);
        RaycastHit hit;
        MediaPlayerCtrl mediaPlayer = null;
        if (Physics.Raycast(ray, out hit, 10000))
        {
            EMTPlayButton e = hit.transform.GetComponent<EMTPlayButton>();
            if (e != null)
            {
                mediaPlayer = e._videoPlayer;
            }
            if (mediaPlayer != null)
            {
                mediaPlayer._wasPlayedOnce = true;
            }
        }
        return mediaPlayer;
    }

    /// <summary>
    /// Starting one video pauses any other playing player and shows its play icon.
    /// </summary>
    private void PauseOtherVideos(MediaPlayerCtrl currentVideo)
    {
        MediaPlayerCtrl[] _allPLayers = FindObjectsOfType<MediaPlayerCtrl>();
        foreach (MediaPlayerCtrl _var in _allPLayers)
        {
            if (_var != currentVideo)
            {
                if (_var.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                {
                    _var.Pause();
                    _var._playButtonIcon.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Replays the video from its start by clearing the finished flag, showing the video surface and
    /// play collider again as a find does, and simulating a lose-then-find of the marker's parent
    /// object. That resets the UI and, for autoplay players, restarts the countdown path.
    /// </summary>
    public void _ReplayVideo()
    {
        Debug.Log("Replay Hit");
        if (_proxyMediaPlayer != null)
        {
            // Cleared before the simulated find, or _ConditionalHandleTap would return straight to
            // the end view.
            _proxyMediaPlayer._IsVideoFinishedPlaying = false;
            _proxyMediaPlayer.SeekTo(0);
            _proxyMediaPlayer.GetComponent<MeshRenderer>().enabled = true;
            _proxyMediaPlayer._playButton.GetComponent<BoxCollider>().enabled = true;
            // The player's parent is passed as the marker object, so a parent transform is
            // required; lose clears state and coroutines, then find sets the proxy again and
            // restarts autoplay.
            PLEventManager_CurrentlyLoseTrackedObject_EH(_proxyMediaPlayer.transform.parent.gameObject);
            PLEventManager_CurrentlyTrackedObject_EH(_proxyMediaPlayer.transform.parent.gameObject);
        }       
    }
    /// <summary>
    /// Skip stops a pending countdown or retry, marks the video finished and jumps straight to the
    /// end-of-video view.
    /// </summary>
    public void _SkipVideo()
    {
        Debug.Log("skip Hit");
        if (_proxyMediaPlayer != null)
        {
            cancelHandleTaproutine();
            // Set so that a later find of this marker goes to the end view instead of replaying.
            _proxyMediaPlayer._IsVideoFinishedPlaying = true;
            PLEventManager_VideoReachedEnd_EH();
        }
    }
}
