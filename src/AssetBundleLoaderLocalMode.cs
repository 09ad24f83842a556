/*
 * Loads the bundles "abv1", "abv2" and so on, one at a time through Unity's download cache, into
 * GD._assetBundles. The process starts on a MappingXMLDownloaded event. Each completed download
 * stores its bundle, advances the counter and re-runs the check. This continues until the
 * dictionary holds GD._currentAppVersion entries, and then AssetBundleReady is raised. Only one
 * coroutine runs at a time, because each new one starts only after the previous one has stored its
 * bundle.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoaderLocalMode : MonoBehaviour
{
	private string _assetBundleURL = "http://content.example/demo/assets/unity3d/assetbundles/";
	private int _version;
	private WWW www;
	private int _abCounter = 1;

	void OnDisable()
	{
		PLEventManager.MappingXMLDownloadedEvent -= MappingXMLDownloadedEvent_EH;
	}
	
	void OnEnable()
	{
		PLEventManager.MappingXMLDownloadedEvent += MappingXMLDownloadedEvent_EH;
	}

	void MappingXMLDownloadedEvent_EH()
	{
		AssetbundleLoading();
	}

	void Update()
	{

	}

	void AssetbundleLoading()
	{
		// The base URL is restored on each pass so the "abv" suffix replaces, rather than extends,
		// the previous one.
		_assetBundleURL = "http://content.example/demo/assets/unity3d/assetbundles/";
		if(GD._assetBundles == null)
		{
			GD._assetBundles = new System.Collections.Generic.Dictionary<string, AssetBundle>();
			_assetBundleURL = _assetBundleURL + "abv" + _abCounter;
			_StartAssetBundleDownlad();
		}
		else if(GD._assetBundles.Count < GD._currentAppVersion)
		{
			_assetBundleURL = _assetBundleURL + "abv" + _abCounter;
			_StartAssetBundleDownlad();
		}
		else
		{
			Debug.Log("AB Loaded :::  "+GD._assetBundles.Count);
			PLEventManager.Notify_AssetBundleReadyEvent();
		}
	}

	
	public void _StartAssetBundleDownlad()
	{
		StartCoroutine(DownloadAndCache());
	}
	
	IEnumerator DownloadAndCache()
	{
		// Wait for the Caching system to be ready
		while (!Caching.ready)
			yield return null;
		
		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache

		Debug.Log("AB-----------:   " + _assetBundleURL);

		// The cached copy is returned when one exists for this URL and version number; otherwise
		// the bundle is downloaded and stored in the cache.
		www = WWW.LoadFromCacheOrDownload(_assetBundleURL,_version);
		yield return www;

		
		if (www.error != null)
		{
			PLEventManager.Notify_DownloadFailEvent();
			Debug.Log("AssetBundle load failed.");
			throw new System.Exception("WWW download had an error:" + www.error);
		}

		Debug.Log("AssetBundle loaded successfully.");

		// The key uses the counter before it is incremented, keeping keys abv1..abvN in step with
		// the dictionary count.
		GD._assetBundles.Add("abv"+_abCounter,www.assetBundle);
		www.Dispose();
		_abCounter ++;

		// Re-entering the check starts the next download or raises the ready event, which forms
		// the loop.
		AssetbundleLoading();
	}
}
