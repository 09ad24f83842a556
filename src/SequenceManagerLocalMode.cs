/*
 * Waits for the data set to be ready, records that in GD._isDataSetDownloaded, then one second
 * later loads Setup2 asynchronously, replacing every loaded scene. Download failures are also
 * subscribed to.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SequenceManagerLocalMode : MonoBehaviour
{	
    private string _dataPath1;
    private bool _downloadDone;

    void Start()
    {
    }

    IEnumerator changeScene()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("Setup2", LoadSceneMode.Single);
    }

    void OnEnable()
    {
        PLEventManager.DataSetReadyEvent += new PLEventManager.EventsWithoudParams(PLEventManager_DataSetReady_EH);
        PLEventManager.DownloadFailEvent += new PLEventManager.EventsWithoudParams(PLEventManager_DownloadFail_EH);
    }

    void OnDisable()
    {
        PLEventManager.DataSetReadyEvent -= new PLEventManager.EventsWithoudParams(PLEventManager_DataSetReady_EH);
        PLEventManager.DownloadFailEvent -= new PLEventManager.EventsWithoudParams(PLEventManager_DownloadFail_EH);
    }

    private void PLEventManager_DataSetReady_EH()
    {
        GD._isDataSetDownloaded = true;
        // If this GameObject is deactivated during the one-second wait, the coroutine stops and no
        // scene change happens, though the flag is already set.
        StartCoroutine("changeScene");
    }

    private void PLEventManager_DownloadFail_EH()
    {
    }
}
