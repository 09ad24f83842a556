/*
 * Downloads one data-set zip each time PLEventManager raises MappingXMLDownloadedEvent, then saves
 * and unzips it under Application.persistentDataPath/versions/<version>/. The handler builds the
 * URL and paths from GD's next version string and starts DownloadAndUnzip. While that runs,
 * GD._commonDownloader points at this component, and Update reports rising progress or raises the
 * fail event if the internet drops. Success raises CheckNextDataSetEvent.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class DataSetDownloader : MonoBehaviour, ICancler
{
	private string _dataSetURL = "http://content.example/demo/assets/unity3d/versions/";
	private string _dataSetLocalFolder;
	private string _dataSetLocalpath;
	private bool _canShowProgress;
	private float _currentProgressVal;
	private WWW www;

	void OnDisable()
	{
		PLEventManager.MappingXMLDownloadedEvent -= PLEventManager_MappingXMLDownloaded_EH;
	}
	
	void OnEnable()
	{
		PLEventManager.MappingXMLDownloadedEvent += PLEventManager_MappingXMLDownloaded_EH;
	}

	void PLEventManager_MappingXMLDownloaded_EH()
	{
		_dataSetURL = "http://content.example/demo/assets/unity3d/versions/";
		// The URL is reset first so repeated events don't append twice; for version 3 it ends in
		// versions/3/ds3.zip.
		_dataSetURL = _dataSetURL + GD._nextAvailableDownloadingVersionString()+"/ds" + GD._nextAvailableDownloadingVersionString() + ".zip";
		_dataSetLocalFolder = Application.persistentDataPath + "/versions/" + GD._nextAvailableDownloadingVersionString() + "/";
		_dataSetLocalpath = _dataSetLocalFolder + "ds" + GD._nextAvailableDownloadingVersionString() + ".zip";
		StartCoroutine(DownloadAndUnzip());
	}

	void Update()
	{
		// Clearing the flag makes the fail event fire once per download.
		if(!GD._isInternetAvailable && _canShowProgress)
		{
			_canShowProgress = false;
			PLEventManager.Notify_DownloadFailEvent();
		}

		if(_canShowProgress && www != null)
		{
			// Progress is reported only when it rises.
			if(_currentProgressVal < www.progress)
			{
				_currentProgressVal = www.progress;
				PLEventManager.Notify_UpdateProgressEvent(www.progress);
			}
		}
	}

	IEnumerator DownloadAndUnzip()
	{
		_canShowProgress = true;
		_currentProgressVal = 0;

		Debug.Log("DS-----------:   " + _dataSetURL);

		www = new WWW(_dataSetURL);
		GD._commonDownloader = this;
		yield return www;

		if (www.error != null)
		{
			PLEventManager.Notify_DownloadFailEvent();
			Debug.Log("DataSet load failed.");
			yield break;
		}

		File.WriteAllBytes(_dataSetLocalpath, www.bytes);
		ZipUtil.Unzip(_dataSetLocalpath, _dataSetLocalFolder);

		_canShowProgress = false;
		GD._commonDownloader = null;
		www.Dispose();
		PLEventManager.Notify_CheckNextDataSetEvent();
	}

	public void _CancleDownload()
	{
		StopAllCoroutines();
		www.Dispose();
		www = null;
	}
}
