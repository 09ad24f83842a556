/*
 * Downloads one asset bundle per update version from the server and writes it to a per-version
 * folder under persistent data, reporting progress and failure through PLEventManager events. A
 * DataSetReady event builds the URL and local path from
 * GD._nextAvailableDownloadingVersionString() and starts the download coroutine. The coroutine
 * registers this object as GD._commonDownloader so the download can be cancelled. When the bytes
 * are saved it raises CheckNextAssetBundle, which hands control back to the version loop.
 * Meanwhile, Update forwards rising progress values and raises a single failure event if the
 * connection drops.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class AssetBundleDownloader : MonoBehaviour, ICancler
{
	private string _assetBundleURL = "http://content.example/demo/assets/unity3d/assetbundles/";
	private string _assetBundleLocalpath;
	private int _version;
	private bool _canShowProgress;
	private float _currentProgressVal;
	private WWW www;

	void OnDisable()
	{
		PLEventManager.DataSetReadyEvent -= PLEventManager_DataSetReady_EH;
	}
	
	void OnEnable()
	{
		PLEventManager.DataSetReadyEvent += PLEventManager_DataSetReady_EH;
	}

	void PLEventManager_DataSetReady_EH()
	{
		// The URL is rebuilt from its base on every event, so a second version does not append
		// onto the first one's path; if the call returns X, the URL ends in "versions/X/abX".
		_assetBundleURL = "http://content.example/demo/assets/unity3d/versions/";
		_assetBundleURL = _assetBundleURL + GD._nextAvailableDownloadingVersionString()+"/ab" + GD._nextAvailableDownloadingVersionString();
		// File.WriteAllBytes does not create directories, so the matching versions folder must
		// already exist when the coroutine writes here.
		_assetBundleLocalpath = Application.persistentDataPath + "/versions/" + GD._nextAvailableDownloadingVersionString() + "/ab" + GD._nextAvailableDownloadingVersionString();
		_StartAssetBundleDownlad();
	}

	void Update()
	{
		if(!GD._isInternetAvailable && _canShowProgress)
		{
			// The flag is cleared before notifying, so a lost connection raises the failure event
			// only once per download.
			_canShowProgress = false;
			PLEventManager.Notify_DownloadFailEvent();
		}

		if(_canShowProgress && www != null)
		{
			// Only increases are forwarded, so listeners never see the bar move backwards; the
			// coroutine resets the baseline to 0 for each download.
			if(_currentProgressVal < www.progress)
			{
				_currentProgressVal = www.progress;
				PLEventManager.Notify_UpdateProgressEvent(www.progress);
			}
		}
	}

	
	public void _StartAssetBundleDownlad()
	{
		StartCoroutine(DownloadAndCache());
	}
	
	IEnumerator DownloadAndCache()
	{
		_canShowProgress = true;
		_currentProgressVal = 0;

		Debug.Log("AB-----------:   " + _assetBundleURL);

		www = new WWW(_assetBundleURL);
		// Registering here lets an abort call _CancleDownload on this instance; it is cleared
		// again after a successful save.
		GD._commonDownloader = this;
		yield return www;
		
		if (www.error != null)
		{
			PLEventManager.Notify_DownloadFailEvent();
			Debug.Log("AssetBundle load failed.");
			// Throwing ends the coroutine after the failure event, so no file is written and
			// CheckNextAssetBundle is not raised.
			throw new System.Exception("WWW download had an error:" + www.error);
		}

		yield return new WaitForSeconds(0.5f);
		File.WriteAllBytes(_assetBundleLocalpath,www.bytes);

		_canShowProgress = false;
		GD._commonDownloader = null;
		www.Dispose();
		// The listener increments the version counter and then either requests the next bundle or
		// finishes the update.
		PLEventManager.Notify_CheckNextAssetBundleEvent();
	}

	public void _CancleDownload()
	{
		// The coroutine is stopped before the request is disposed, so it cannot resume and read a
		// disposed request.
		StopAllCoroutines();
		www.Dispose();
		www = null;
	}
}
