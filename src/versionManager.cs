/*
 * Runs a four-phase update for versions GD._currentAppVersion+1 through GD._nextAvailableVersion:
 * metadata, targets, models, then finalizing. Within a phase, GD._versionCounter walks the version
 * range, and the phase raises a request event for each version. The responding downloader answers
 * with a CheckNext* event, whose handler advances the counter and file index and re-enters the
 * phase method. When the counter passes the last version, the phase resets the progress bar and
 * raises the event that starts the next phase. After a finish or an abort, the version folders on
 * disk are checked, incomplete ones are deleted, and the main menu is loaded.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class versionManager : MonoBehaviour
{

	private int _versionDiffrence;

	VOVuforiaMappingXML _mapperxml;

	[SerializeField]private Image _step1;
	[SerializeField]private Image _step2;
	[SerializeField]private Image _step3;
	[SerializeField]private Image _step4;
	[SerializeField]private Image _commonSlider;
	[SerializeField]private Text _commonSlider_msg;
	[SerializeField]private Text _commonSlider_Progress;
	[SerializeField]private Text _estimatingDownloadSizeTxt;

	private string _rootFolder;
	private int _currutpedVersion;
	private int _directoryCount;
	private bool _canCallDeletCurruptedFiles;

	/// <summary>
	/// Fraction of the bar filled so far within the current phase.
	/// </summary>
	private float _percentContent;
	/// <summary>
	/// Share of the bar per version; _fileIndex counts versions completed in the current phase.
	/// </summary>
	private float _deltaPercentage;
	private float _numberOfFiles;
	private float _fileIndex;

	void OnEnable() {
		PLEventManager.VersionDownloadFinishEvent += PLEventManager_VersionDownloadFinish_EH;

		PLEventManager.CheckNextMappingXMLEvent += PLEventManager_CheckNextMappingXML_EH;
		PLEventManager.CheckNextDataSetEvent += PLEventManager_CheckNextDataSet_EH;
		PLEventManager.CheckNextAssetBundleEvent += PLEventManager_CheckNextAssetBundle_EH;
		PLEventManager.VersionDownloadAbortEvent += PLEventManager_VersionDownloadAbort_EH;

		PLEventManager.UpdateProgressEvent += ProgressBar_UpdateProgress_EH;
	}

	void OnDisable() {
		PLEventManager.VersionDownloadFinishEvent -= PLEventManager_VersionDownloadFinish_EH;
		PLEventManager.CheckNextMappingXMLEvent -= PLEventManager_CheckNextMappingXML_EH;
		PLEventManager.CheckNextDataSetEvent -= PLEventManager_CheckNextDataSet_EH;
		PLEventManager.CheckNextAssetBundleEvent -= PLEventManager_CheckNextAssetBundle_EH;
		PLEventManager.VersionDownloadAbortEvent -= PLEventManager_VersionDownloadAbort_EH;

		PLEventManager.UpdateProgressEvent -= ProgressBar_UpdateProgress_EH;
	}

	// Use this for initialization
	void Start ()
	{
		GD._estimatedDownloadSize = 0;
		_rootFolder = Application.persistentDataPath + "/versions/";

		GD._versionDiffrence = GD._nextAvailableVersion - GD._currentAppVersion;

		_numberOfFiles = GD._versionDiffrence;
		_deltaPercentage = 1;
		// For current version 2 and next version 5 there are 3 files, so each takes 1/3 of the
		// bar; a zero or negative difference leaves the share at 1 and avoids dividing by zero.
		if(_numberOfFiles > 0)_deltaPercentage = 1/_numberOfFiles;

		Debug.Log("_numberOfFiles : "+_numberOfFiles);
		Debug.Log("_deltaPercentage : " + _deltaPercentage);

		_step1.color = Color.white;
		_step2.color = Color.white;
		_step3.color = Color.white;
		_step4.color = Color.white;
		
		_StartDownloadingVersions();
	}

	void _StartDownloadingVersions()
	{
		GD._estimatedDownloadSize = 0;
		_estimatingDownloadSizeTxt.text = "Estimating download size...";
		GD._assetBundle = null;
		GD._isAssetBundleDownloadRequired = true;
		// Counting starts at the first version not yet installed.
		GD._versionCounter = GD._currentAppVersion+1;
		_PhaseChanged();
		_commonSlider_msg.text = "1. Downloading Metadata...";
		if(_step1.color == Color.white)
		{
			_step1.color = Color.black;
		}
		GD._phaseCount = 1;
		DownloadXMLs();
	}

	void DownloadXMLs()
	{
		// While versions remain, another request is raised; each completion handler increments the
		// counter and calls back into this method.
		if(GD._versionCounter <= GD._nextAvailableVersion)
		{
			PLEventManager.Notify_VersionDownloadStartEvent();
		}
		else
		{
			Debug.Log("CheckFiles   ::  ");
			// Sizes below GD.TO_MB are shown in KB; larger ones are converted by GD._SizeInMB.
			if(GD._estimatedDownloadSize < GD.TO_MB)
			{
				_estimatingDownloadSizeTxt.text = "Estimated download size : " + GD._estimatedDownloadSize + " KB";
			}
			else
			{
				_estimatingDownloadSizeTxt.text = "Estimated download size : " + GD._SizeInMB() + " MB";
			}

			GD._versionCounter = GD._currentAppVersion+1;
			_PhaseChanged();
			// The cancel check comes after the bar is reset, so an abort stops the chain before
			// the next phase is announced.
			if(GD._isCancleHit)return;
			_commonSlider_msg.text = "2. Downloading Targets...";
			if(_step2.color == Color.white)
			{
				_step2.color = Color.black;
			}
			GD._phaseCount = 2;
			PLEventManager.Notify_MappingXMLDownloadedEvent();
		}
	}

	void DownloadDSs()
	{
		if(GD._versionCounter <= GD._nextAvailableVersion)
		{
			// The same event that began this phase is raised again for each remaining version.
			PLEventManager.Notify_MappingXMLDownloadedEvent();
		}
		else
		{
			Debug.Log("CheckFiles   ::  ");
			GD._versionCounter = GD._currentAppVersion+1;
			_PhaseChanged();
			if(GD._isCancleHit)return;
			_commonSlider_msg.text = "3. Downloading Models...";
			if(_step3.color == Color.white)
			{
				_step3.color = Color.black;
			}
			GD._phaseCount = 3;
			PLEventManager.Notify_DataSetReadyEvent();
		}
	}

	void DownloadABs()
	{
		if(GD._versionCounter <= GD._nextAvailableVersion)
		{
			PLEventManager.Notify_DataSetReadyEvent();
		}
		else
		{
			Debug.Log("CheckFiles   ::  ");
			GD._versionCounter = GD._currentAppVersion+1;
			_commonSlider_msg.text = "4. Finalizing Resources...";
			// Unlike the earlier phases, the cancel check here comes after the message update.
			if(GD._isCancleHit)return;
			if(_step4.color == Color.white)
			{
				_step4.color = Color.black;
			}
			GD._phaseCount = 4;
			// The finish handler commits the new version and then checks folders on disk.
			PLEventManager.Notify_VersionDownloadFinishEvent();
		}
	}






	
	void PLEventManager_VersionDownloadFinish_EH ()
	{
		GD._estimatedDownloadSize = 0;
		GD._isUpdateAvailabe = false;
		// The version is saved before the folder scan, which may lower it again if a folder is
		// incomplete.
		GD._currentAppVersion = GD._nextAvailableVersion;
		PlayerPrefs.SetInt("AppVersion",GD._currentAppVersion);
		_RollBacktoStableVersion();
	}

	IEnumerator _LaunchMainMenu()
	{
		yield return new WaitForSeconds(1.2f);
		SceneManager.LoadScene("mainmenu");
	}

	void PLEventManager_CheckNextMappingXML_EH()
	{
		// The file index raises the bar's baseline for the next file, and the counter must advance
		// before the phase method re-checks the range.
		_fileIndex ++;
		GD._versionCounter++;
		DownloadXMLs();
	}

	void PLEventManager_CheckNextDataSet_EH()
	{
		_fileIndex ++;
		GD._versionCounter++;
		DownloadDSs();
	}

	void PLEventManager_CheckNextAssetBundle_EH()
	{
		_fileIndex ++;
		GD._versionCounter++;
		DownloadABs();
	}






	void PLEventManager_VersionDownloadAbort_EH ()
	{
		GD._estimatedDownloadSize = 0;
		// The active download is stopped first so it raises no further completion or progress
		// events.
		if(GD._commonDownloader != null)
		{
			GD._commonDownloader._CancleDownload();
		}

		// Aborting in phases 1 or 2 deletes every folder in the pending version range; from phase
		// 3 on, the scan keeps complete folders and rolls the version back to the last complete
		// one.
		if(GD._phaseCount < 3)
		{
			Debug.Log("Start :: "+(GD._currentAppVersion+1)+"End Index :: "+GD._nextAvailableVersion);
			_canCallDeletCurruptedFiles = true;
			_DeletCurruptedVersions((GD._currentAppVersion+1),GD._nextAvailableVersion);
		}
		else
		{
			_RollBacktoStableVersion();
		}
	}

	void _PhaseChanged()
	{
		Debug.Log("_PhaseChanged");
		_percentContent = 0 ;
		_commonSlider.fillAmount = 0 ;
		_commonSlider_Progress.text = "0 %";
		_fileIndex = 0 ;
	}

	public void _addProgressPercent(float _progressPercent)
	{
		// For 3 files with one done and the current file at 0.5: 0.5 × 1/3 + 1 × 1/3 = 0.5, shown
		// as "50 %".
		_percentContent = _progressPercent * _deltaPercentage + _fileIndex * _deltaPercentage;
		Debug.Log("_percentContent : " + _percentContent + ", PROGRESS PERCENT : "+_progressPercent);
		_commonSlider_Progress.text = (int)(_percentContent * 100) +" %";
		_commonSlider.fillAmount = _percentContent;
	}

	void ProgressBar_UpdateProgress_EH (float g)
	{
		Debug.Log("ProgressBar_UpdateProgress_EH : " + g);
		_addProgressPercent(g);
	}

	void _RollBacktoStableVersion()
	{
        // Folders are expected to be named v1..vN consecutively, where N is the number of
        // subfolders.
        _directoryCount = Directory.GetDirectories(_rootFolder).Length;

		if(Directory.Exists(_rootFolder))
		{
			for (int i = 1; i <= _directoryCount; i++) 
			{			
				string[] filesPaths = Directory.GetFiles(_rootFolder + "v"+i);
				for(int j = 0 ; j< filesPaths.Length ; j++)
				{
					// .DS_Store files are deleted so they do not count toward a folder's file
					// total.
					if(filesPaths[j].Contains(".DS_Store"))
					{
						File.Delete(filesPaths[j]);
					}
					Debug.Log("Filecount for v "+i+":::"+filesPaths[j].ToString());
				}

				// A folder with fewer than four files counts as incomplete; if v1 and v2 are full
				// and v3 has two files, the version becomes 2 and v3..vN are deleted.
				if(Directory.GetFiles(_rootFolder + "v"+i).Length < 4)
				{
					GD._currentAppVersion = i-1;
					PlayerPrefs.SetInt("AppVersion",GD._currentAppVersion);
					_currutpedVersion = i;
					_canCallDeletCurruptedFiles = true;
					break;
				}
				else
				{
					// When every folder is complete the flag stays false, so the delete call
					// removes nothing and only returns to the menu.
					_canCallDeletCurruptedFiles = false;
				}
			}

			_DeletCurruptedVersions(_currutpedVersion,_directoryCount);
		}
	}

	void _DeletCurruptedVersions(int startIndex, int endIndex)
	{
		Debug.Log("Start :: "+startIndex+"End Index :: "+endIndex);
		
		if(_canCallDeletCurruptedFiles)
		{
			_canCallDeletCurruptedFiles = false;
			// The end index becomes a count: start 3 and end 5 give 3 folders, v3, v4 and v5.
			endIndex = endIndex - startIndex + 1;
			for (int i = 0; i < endIndex; i++) 
			{
				if(Directory.Exists(_rootFolder + "v"+(startIndex+i)))
				{
					Debug.Log("StartIndex v"+(startIndex+i)+" Dose exiest");
					Directory.Delete(_rootFolder + "v"+(startIndex+i),true);
				}
				else
				{
					Debug.Log("StartIndex v"+(startIndex+i)+" Dosenot exiest");
				}
			}
		}
		// The cancel flag is cleared and the main menu is loaded in every case, whether or not
		// anything was deleted.
		GD._isCancleHit = false;
		SceneManager.LoadScene("mainmenu");
	}
}
