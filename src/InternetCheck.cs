/*
 * Polls a connectivity URL with WWW and publishes the result through GD._isInternetAvailable and
 * PLEventManager, retrying after 2 seconds on failure and 10 seconds on success.
 */
using System.Collections;
using UnityEngine;

public class InternetCheck : MonoBehaviour {
	
	private string uri;
	private int _index = 0;
	private string[] _uris = {
		"http://connectivity-check.example/",
	};

	void Start () {
		// A missing key also reads 0, so polling never starts unless apptype is stored nonzero.
		if(0 == PlayerPrefs.GetInt("apptype")) {
			return;
		}
		uri = _uris[_index];
		Invoke("_CheckInternet", 0);
	}

	void _CheckInternet() {
		StartCoroutine("checkInternetConnection");
	}

	IEnumerator checkInternetConnection() {
		WWW www = new WWW(uri);
		yield return www;
		if(www.error != null) {
			_index = (_index >= _uris.Length-1 ? 0 : _index+1);
			uri = _uris[_index];
			GD._isInternetAvailable = false;
			PLEventManager.Notify_InternetGoneInGamePlay();
			Invoke("_CheckInternet", 2);
		} else {
			GD._isInternetAvailable = true;
			uri = _uris[UnityEngine.Random.Range(0, _uris.Length - 1)];
			Invoke("_CheckInternet", 10);
			PLEventManager.Notify_InternetAvailableInGamePlay();
		}
		www.Dispose();
	}
}
