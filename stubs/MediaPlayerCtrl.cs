// Stand-in for the video player plug-in's MediaPlayerCtrl: no picture, a play position that moves in game time.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

	public string m_strFileName;
	public bool m_bAutoPlay;
	public EMTPlayButton _playButton;
	public GameObject _playButtonIcon;
	public TextMesh _countdownText;
	public Transform _3DObject;
	public GameObject _noInternetIcon;
	public bool _IsVideoFinishedPlaying;
	public bool _wasPlayedOnce;
	public int _seekPoint;
	/// <summary>The clip's length in seconds, set by the scene.</summary>
	public float _clipLength = 5;
	public float _volume = 1;

	private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
	private float _position;

	/// <summary>
	/// Playback is simulated: the position advances by game time, and END, together with the app's
	/// video-end event, comes at _clipLength rather than from decoded media.
	/// </summary>
	void Update()
	{
		if (GetCurrentState() != MEDIAPLAYER_STATE.PLAYING) return;
		_position += Time.deltaTime;
		if (_position >= _clipLength)
		{
			_position = _clipLength;
			_state = MEDIAPLAYER_STATE.END;
			_IsVideoFinishedPlaying = true;
			PLEventManager.Notify_VideoReachedEnd();
		}
	}

	/// <summary>Ready once it has a file name.</summary>
	public MEDIAPLAYER_STATE GetCurrentState()
	{
		if (_state == MEDIAPLAYER_STATE.NOT_READY && !string.IsNullOrEmpty(m_strFileName)) _state = MEDIAPLAYER_STATE.READY;
		return _state;
	}

	public MEDIAPLAYER_STATE FetchCurrentStatus() { return GetCurrentState(); }
	public void SetVolume(float volume) { _volume = volume; }
	public void Play() { if (GetCurrentState() != MEDIAPLAYER_STATE.NOT_READY) _state = MEDIAPLAYER_STATE.PLAYING; }
	public void Pause() { if (_state == MEDIAPLAYER_STATE.PLAYING) _state = MEDIAPLAYER_STATE.PAUSED; }
	public void Stop() { _state = MEDIAPLAYER_STATE.STOPPED; _position = 0; }
	public void SeekTo(int milliseconds) { _position = milliseconds / 1000f; }
	public int GetSeekPosition() { return (int)(_position * 1000); }
	public void UnLoad() { _state = MEDIAPLAYER_STATE.NOT_READY; _position = 0; }
}
