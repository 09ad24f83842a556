/*
 * Static state shared across the whole app with no instance: update-check flags, version counters,
 * download bookkeeping, loaded asset bundles and prefabs. Other classes read and write these
 * fields directly, as InternetCheck does with _isInternetAvailable, so values last for the
 * session.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GD
{
	public const int BASE_VERSION_NO = 0;
	public const int TO_MB = 1024;
	
	public static int _currentAppVersion;
	
	public static bool _shouldLoadDataSet = false;
	public static bool _isUpdateAvailabe;
	public static bool _isVersionCheckDone;
	public static bool _isUpdateDialogCancel;
	public static int _nextAvailableVersion;
	public static int _versionDiffrence;
	public static int _versionCounter;
	public static int _directoryCount;
	public static int _phaseCount;
	public static ICancler _commonDownloader;
	public static bool _isCancleHit = false;
	public static float _estimatedDownloadSize;
	
	/// <summary>
	/// Builds a label from the counter, e.g. _versionCounter 3 gives "v3".
	/// </summary>
	public static string _nextAvailableDownloadingVersionString()
	{return "v"+_versionCounter;}
	/// <summary>
	/// Divides by 1024 and rounds up, e.g. 1500 gives 1.46, returned as 2.
	/// </summary>
	public static float _SizeInMB()
	{return Mathf.Ceil(_estimatedDownloadSize / TO_MB);}
	
	public static VOVuforiaMappingXML _augmentItems;
	public static bool _ismute = false;
	
	public static AssetBundle _assetBundle;
	public static System.Collections.Generic.Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();
	public static bool _isDataSetDownloaded = false;
	public static bool _isAssetBundleDownloadRequired = false;
	public static bool _isXmlDownloadRequired = false;
	public static string _currentDataSetName;
	
	/// <summary>
	/// Stays true until a failed connectivity check sets it false.
	/// </summary>
	public static bool _isInternetAvailable = true;
	
	public static GameObject _infoObjPrefab;
	public static GameObject _interactableObjPrefab;
	public static List<string> _assetbundleNameAndPrefabs;
}
