/*
 * Runs the cancel and error dialogs of the download screen: a download failure opens the error
 * panel, and confirming cancel or acknowledging the error sets GD._isCancleHit and raises
 * VersionDownloadAbortEvent.
 */
using UnityEngine;

public class SequenceManager : MonoBehaviour
{
	public GameObject _cancelPanel;
	public GameObject _errorPanel;

	void Start()
    {
	}

	void OnEnable()
    {
		PLEventManager.DownloadFailEvent += new PLEventManager.EventsWithoudParams(PLEventManager_DownloadFail_EH);
	}

    void OnDisable()
    {        
        // A fresh delegate instance still removes the one added in OnEnable, because delegates
        // compare equal by target and method.
        PLEventManager.DownloadFailEvent -= new PLEventManager.EventsWithoudParams(PLEventManager_DownloadFail_EH);
    }
	
    private void PLEventManager_DownloadFail_EH()
    {
        _errorPanel.SetActive(true);
    }

    public void _CancelBtn()
    {
        _cancelPanel.SetActive(true);
    }

    public void _Error_ok()
    {
        GD._isCancleHit = true;
        PLEventManager.Notify_VersionDownloadAbortEvent();
        _errorPanel.SetActive(false);
    }

    public void _Cancel_yes()
    {
        _cancelPanel.SetActive(false);
        GD._isCancleHit = true;
        PLEventManager.Notify_VersionDownloadAbortEvent(); 
    }

    public void _Cancel_no()
    {
        _cancelPanel.SetActive(false);
    }
}
