/*
 * Downloads and unpacks a Vuforia dataset for the current app version when it is missing locally,
 * then raises the dataset-ready event. The work starts when PLEventManager raises its
 * asset-bundle-ready event, which the component listens for only while enabled. _checkForDownload
 * builds the version-specific paths, creates the local folder and checks for the dataset XML. If
 * the XML is absent, a coroutine fetches the zip, writes it to disk, extracts it beside the XML
 * path and then notifies. If it is present, the ready event is raised after a short delay. A
 * failed request raises the download-fail event instead.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using Vuforia;

public class DataSetDownloaderLocalMode : MonoBehaviour
{
    private string _dataSetName;

    private string _ZIPFilePathSERVER;
    private string _dataSetPathLOCAL;
    private string _XMLFilePathLOCAL;
    private string _ZIPFilePathLOCAL;
    private string _UNZIPPathLOCAL;

    private string _URLSERVER = "http://welravel.com/pldemo/assets/unity3d/versions/"; 
    private int _dsCounter = 1;
    /// <summary>
    /// Kept as a field so the finished request can be disposed after its bytes are saved.
    /// </summary>
    private WWW _wwwZipDataSet = null;

    void Awake()
    {
        // _dataSetName is still null here, so these paths lack the file name until
        // _checkForDownload sets it and calls UpdatePaths again.
        UpdatePaths ();
    }

    void OnEnable ()
    {
        // Paired with the removal in OnDisable, so a disabled component does not react to the
        // event.
        PLEventManager.AssetBundleReadyEvent += PLEventManager_AssetBundleReady_EH;
    }

    void OnDisable ()
    {
        PLEventManager.AssetBundleReadyEvent -= PLEventManager_AssetBundleReady_EH;
    }

    private void PLEventManager_AssetBundleReady_EH (){


        _checkForDownload ();

    }

    private void UpdatePaths (){
        _dataSetPathLOCAL = Application.persistentDataPath + "/vault/dataset/";
        _XMLFilePathLOCAL = _dataSetPathLOCAL + _dataSetName + ".xml";
        _ZIPFilePathLOCAL = _dataSetPathLOCAL + _dataSetName + ".zip";
        // With GD._currentAppVersion 3, the name is "dsv3", the local XML is persistentDataPath +
        // "/vault/dataset/dsv3.xml" and the server zip is _URLSERVER + "v3/dsv3.zip".
        _ZIPFilePathSERVER = _URLSERVER + "v" + GD._currentAppVersion + "/" + _dataSetName + ".zip";
        _UNZIPPathLOCAL = _dataSetPathLOCAL;
    } 

    
	
	private void datasetLoading ()
	{
	}
	

    // Update is called once per frame
    void Update ()
    {
        
    }

    private void _checkForDownload ()
    {

        // The name must be set before UpdatePaths runs, because every derived path ends in it.
        _dataSetName = "dsv" + GD._currentAppVersion;
        UpdatePaths ();

        Debug.Log (_dataSetPathLOCAL);

        if (!Directory.Exists (_dataSetPathLOCAL)) {
            Debug.Log (">>> 1.");
            Directory.CreateDirectory (_dataSetPathLOCAL);

        } 

        // Only the XML is checked, so a leftover zip without an extracted XML still triggers a new
        // download.
        if (!File.Exists (_XMLFilePathLOCAL)) {
            Debug.Log ("Internet Access :: " + Application.internetReachability);
            StartCoroutine ("_downloadLatestDataSet_ZIP");
        } else {
            StartCoroutine ("_WaitAndNotify2");                
        }
    }

    private IEnumerator _downloadLatestDataSet_ZIP ()
    {
        Debug.Log ("DS---------::  " + _ZIPFilePathSERVER);

        _wwwZipDataSet = new WWW (_ZIPFilePathSERVER);
		
        yield return _wwwZipDataSet;

        // On error nothing is written and the ready event is not raised; only the fail event goes
        // out.
        if (_wwwZipDataSet.error != null) {
            PLEventManager.Notify_DownloadFailEvent();
        } else {
            File.WriteAllBytes (_ZIPFilePathLOCAL, _wwwZipDataSet.bytes);
            // Extracts into the same folder that the existence check looks in, so later runs can
            // skip the download.
            ZipUtil.Unzip (_ZIPFilePathLOCAL, _UNZIPPathLOCAL);
            _wwwZipDataSet.Dispose();
                        
            // Together with the 1-second wait in _WaitAndNotify2, the ready event fires about 2.5
            // seconds after extraction.
            yield return new WaitForSeconds (1.5f);
    
            StartCoroutine ("_WaitAndNotify2");
        }
    }

    private IEnumerator _WaitAndNotify ()
    {
		yield return new WaitForSeconds (1);

        PLEventManager.Notify_DataSetReadyEvent ();

        PlayerPrefs.SetInt("downloadDone", 1);
		PlayerPrefs.Save ();
    }

    private IEnumerator _WaitAndNotify2 ()
    {
        yield return new WaitForSeconds (1);
        
        PLEventManager.Notify_DataSetReadyEvent ();
    }
}
