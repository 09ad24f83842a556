/*
 * Drives the main menu: its panels, a six-page help view tied to a scrollbar, and a server check
 * for a newer app version. The app mode comes from PlayerPrefs "apptype", and mode 0 turns off all
 * update checks. Update starts the version check whenever GD._isVersionCheckDone is false, and
 * opens the update dialog once when the GD flags report an update. The check coroutine sets
 * GD._nextAvailableVersion and GD._isUpdateAvailabe. When the Get Updates button started the
 * check, the coroutine also loads the Setup1 scene or shows the up-to-date panel.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainmenuUI : MonoBehaviour
{
	private string _serverVersionXMLPath = "http://content.example/demo/assets/unity3d/GetLatestAppVersion.xml";
	private string _dataPath1;
	[SerializeField]private GameObject _downloadButton;
	[SerializeField]private GameObject _helpPanel;
	[SerializeField]private Scrollbar _helpScrollBar;
	[SerializeField]private GameObject _helpOk;
	[SerializeField]private GameObject _helpNext;
	[SerializeField]private GameObject _helpPrevious;
	[SerializeField]private Text _helpPagecount;
	[SerializeField]private GameObject _exitPanel;
	[SerializeField]private GameObject _updateAvailablePanel;
	[SerializeField]private GameObject _loadingPanel;
	[SerializeField]private GameObject _updatePanel2;
	[SerializeField]private GameObject _noInternetPanel;
	private bool internetPanelPressedOK;
	/// <summary>
	/// True only when the check was started by the update button; in that case the result
	/// navigates, while automatic checks just set the flags.
	/// </summary>
	private bool fromUpdatebtn;
	private LoadingRotaion _l;
	private int _curentHelpPage;
	/// <summary>
	/// Mode 0 disables update checks; a missing "apptype" key also reads as 0, because GetInt
	/// defaults to 0.
	/// </summary>
	private int _curentAppMode;
		
	void Start()
	{
		_curentAppMode = PlayerPrefs.GetInt ("apptype");

		_exitPanel.SetActive(false);
		_helpPanel.SetActive(false);
		_updateAvailablePanel.SetActive(false);
		_l = _loadingPanel.GetComponent<LoadingRotaion>();
		_loadingPanel.SetActive(false);
		_updatePanel2.SetActive(false);

		if(!GD._isInternetAvailable)
		{
			_noInternetPanel.SetActive(true);
		}
		else
		{
			_noInternetPanel.SetActive(false);
		}

		// A stored "downloadDone" of 1 marks content as already present, so the download button is
		// hidden.
		if(PlayerPrefs.GetInt("downloadDone") == 1)
		{
			GD._isXmlDownloadRequired = false;
			GD._isDataSetDownloaded = true;
			_downloadButton.SetActive(false);
		}
	}
	
	void Update()
	{
		// _updateAvailable sets _isUpdateDialogCancel, and the activeSelf test prevents reopening
		// on every frame, so the dialog appears once until that flag is cleared.
		if(GD._isUpdateAvailabe && GD._isInternetAvailable && !GD._isUpdateDialogCancel && !_updateAvailablePanel.activeSelf)
		{
			if(_curentAppMode == 0)return;
			_updateAvailable();
		}
		if(!GD._isVersionCheckDone)
		{
			fromUpdatebtn = false;
			StartCoroutine("_CrossCheckAppVersion");
			// The flag is set right after starting; a failed check resets it to false, so the next
			// frame starts another attempt.
			GD._isVersionCheckDone = true;
		}
		if(_helpPanel.activeSelf)
		{
			// The scrollbar's ends force the page number (0 gives page 1, 1 gives page 6), and
			// positions in between keep the count from the Next and Previous buttons.
			if(_helpScrollBar.value <= 0.0f)
			{
				_curentHelpPage = 1;
				_helpNext.SetActive(true);
				_helpPrevious.SetActive(false);
				_helpOk.SetActive(false);
			}
			if(_helpScrollBar.value > 0.1f)
			{
				_helpPrevious.SetActive(true);
			}
			if(_helpScrollBar.value < 1.0f)
			{
				_helpNext.SetActive(true);
				_helpOk.SetActive(false);
			}
			// This runs after the "< 1" test, so at exactly 1 the final state is Next hidden and
			// OK shown.
			if(_helpScrollBar.value >= 1.0f)
			{
				_curentHelpPage = 6;
				_helpNext.SetActive(false);
				_helpOk.SetActive(true);
			}

			_helpPagecount.text = _curentHelpPage + "/6";
		}
	}
	
	public void _OpenAugmentedScene()
	{
		SceneManager.LoadScene("Setup1b");
	}
	
	public void _GetUpdatesBtn()
	{
		if(_curentAppMode == 0)
		{
			_updatePanel2.SetActive(true);
		}
		else
		{
			// Both download flags are set before any branch, so they are raised in every non-zero
			// mode even when no update follows.
			GD._isXmlDownloadRequired = true;
			GD._isAssetBundleDownloadRequired = true;
			// This is taken when no check has run yet or the last one failed; the coroutine then
			// decides whether to load Setup1 or show the up-to-date panel.
			if(!GD._isVersionCheckDone && GD._isInternetAvailable)
			{
					fromUpdatebtn = true;
					StartCoroutine("_CrossCheckAppVersion");
			}
			else if(!GD._isInternetAvailable)
			{
				 _noInternetPanel.SetActive(true);
			}
			else if(GD._isUpdateAvailabe)
			{
				// Setup1 is loaded only once a finished check has found a newer version.
				SceneManager.LoadScene("Setup1");
			}
			else if(!GD._isUpdateAvailabe)
			{
				_updatePanel2.SetActive(true);
			}
		}
	}

	public void _updatePanel2_ok()
	{
		_updatePanel2.SetActive(false);
	}

	public void _noInternetPanel_ok()
	{
		_noInternetPanel.SetActive(false);
		// Remembering the dismissal stops a later failed check from reopening the offline panel.
		internetPanelPressedOK = true;
	}

	public void _updateAvailable()
	{
		_updateAvailablePanel.SetActive(true);

		// Marks the dialog as shown, so the condition in Update stops reopening it.
		GD._isUpdateDialogCancel = true;
	}

	public void _updateAvailable_updatenow()
	{
		_updateAvailablePanel.SetActive(false);
		
		_GetUpdatesBtn();
	}

	public void _updateAvailable_updatelater()
	{
		_updateAvailablePanel.SetActive(false);
	}

	public void _Help()
	{
		_helpPanel.SetActive(true);
		_helpScrollBar.value = 0.0f;
	}

	public void _Help_Ok()
	{
		_helpScrollBar.value = 0.0f;
		_helpPanel.SetActive(false);
	}

	public void _Help_Next()
	{
		// Each step is a fifth of the scrollbar, so five presses from 0 reach 1.0, which Update
		// shows as page 6.
		_helpScrollBar.value += 0.2f;
		_curentHelpPage++;
	}

	public void _Help_Previous()
	{
		_helpScrollBar.value -= 0.2f;
		_curentHelpPage--;
	}

	public void _Exit()
	{
		_exitPanel.SetActive(true);
	}

	public void _Exit_Yes()
	{
		Application.Quit();
	}

	public void _Exit_No()
	{
		_exitPanel.SetActive(false);
	}

	IEnumerator _CrossCheckAppVersion() 
	{
		if(_curentAppMode == 0)
		{
			GD._nextAvailableVersion = -1;
			GD._isUpdateAvailabe = false;
			// Mode 0 clears the update state without contacting the server.
			yield return 0;
		}
		else
		{
			Debug.Log("Loading Version XML from server...");
		
			WWW _wwwVersionXML = new WWW(_serverVersionXMLPath);
			VOServerVersionXML _serverVersionXML = null;
		
			yield return _wwwVersionXML;
		
			if(_wwwVersionXML.error == null)
			{
				Debug.Log("XML from server was loaded succesfully.");

				XmlSerializer serializer = new XmlSerializer(typeof(VOServerVersionXML));
				_serverVersionXML = serializer.Deserialize(new StringReader(_wwwVersionXML.text)) as VOServerVersionXML;

				// For example, server version 5 with current version 3 stores 5 as the next
				// version and flags an update.
				if(_serverVersionXML._version > GD._currentAppVersion)
				{
					GD._nextAvailableVersion = _serverVersionXML._version;
					GD._isUpdateAvailabe = true;
					if(fromUpdatebtn)
					{
						SceneManager.LoadScene("Setup1");
					}
					Debug.Log("New version is available for download :: " + GD._nextAvailableVersion);
				}
				else
				{
					GD._nextAvailableVersion = -1;
					GD._isUpdateAvailabe = false;
					if(fromUpdatebtn)
					{
						_updatePanel2.SetActive(true);
					}
					Debug.Log("New version is unavailable for download :: ");
				}
				
			}
			else
			{
				if(!_noInternetPanel.activeSelf && !internetPanelPressedOK)
				{
					_noInternetPanel.SetActive(true);
				}
				
				// Resetting the flag makes Update retry the check on a later frame.
				GD._isVersionCheckDone = false;
				
				Debug.Log("XML from server failed.");
			}
			// The request is disposed only after its text has been read.
			_wwwVersionXML.Dispose();
		}
	}

}
