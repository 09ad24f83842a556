/*
 * Holds a video player reference and finds the TextMesh among this object's children, looking it
 * up again on each GetTextMesh call.
 */
using UnityEngine;


public class EMTPlayButton : MonoBehaviour 
{
	public MediaPlayerCtrl _videoPlayer;
	public TextMesh _countdowntext;


	void Awake()
	{
		_countdowntext = GetComponentInChildren<TextMesh>();
	}

	public TextMesh GetTextMesh()
	{
		_countdowntext = GetComponentInChildren<TextMesh>();
		return _countdowntext;
	}

}
