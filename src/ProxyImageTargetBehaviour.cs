/*
 * Fills a tracked image target with augmented content. _Assemble stores the target and dataset
 * names and looks up the matching augment item through TargetContentManager; with no item, the
 * object is deactivated. Video items get a video player, play button, button icon and no-internet
 * icon from PrefabBank, wired to each other. Prefab items get their prefab loaded from an asset
 * bundle cached in GD._assetBundles. Spawned objects are parented to this transform so they follow
 * the target.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using Vuforia;

public class ProxyImageTargetBehaviour : MonoBehaviour
{
	public string _trackableName;
	public string _dataSetName;
	
	private VOAugmentItem _augmentItem;
	private enum Videotype {FIT=0, SCALED=1};

	private GameObject _augmetedPrefab;
	private GameObject _augmetedVideoPrefab;
	private GameObject _augmetedVideoButtonPrefab;
	private GameObject _augmetedVideoButtonIconPrefab;
	private GameObject _augmetedNoInternetIconPrefab;

	
	private GameObject _infoQuadPrefab;
	
	private int i;
	
	public void _Assemble(string trackableName, string dataSetName){
		_trackableName = trackableName ;
		_dataSetName = dataSetName;
		
		FetchAndPlaceContent();
	}
	
	private void FetchAndPlaceContent ()
	{		
		_augmentItem = TargetContentManager._FetchAugmentItem (_trackableName, _dataSetName);

		if(_augmentItem == null){
			Debug.Log("Destroy :: " +name);
			// The lookup is by this object's name, which the listener has already given an "IT_"
			// prefix.
			GameObject go = GameObject.Find(name);
			go.SetActive(false);
			return;
		}

		switch (_augmentItem._type) {
		case AugmentItemType.VIDEO_FIT:
				StartCoroutine("InstantateVideo", Videotype.FIT);
			break;
		case AugmentItemType.VIDEO_SCALED:
			StartCoroutine("InstantateVideo", Videotype.SCALED);
			break;
		case AugmentItemType.PREFAB_INFO:
				StartCoroutine("InstantateObjects");

				// "Title_Text" gives title "Title" and description "Text"; anything after a second
				// underscore is dropped, and a string without one becomes the whole description.
				string [] t = _augmentItem._itemMetaData.Split ('_');
				// This works because StartCoroutine runs InstantateObjects up to its first yield,
				// and _augmetedPrefab is assigned before that yield.
				_augmetedPrefab.GetComponentInChildren<ObjectInfoScript> ()._canShowInfo = true;
				Debug.Log ("mata Data ::  " + _augmentItem._itemMetaData);
				Debug.Log ("########## mata Data ::  " + t.Length);

				if (t.Length > 1) {
					_augmetedPrefab.GetComponentInChildren<ObjectInfoScript> ()._titel = t [0];
					_augmetedPrefab.GetComponentInChildren<ObjectInfoScript> ()._description = t [1];
				} else {
					_augmetedPrefab.GetComponentInChildren<ObjectInfoScript> ()._description = _augmentItem._itemMetaData;
				}
			break;
		case AugmentItemType.PREFAB_INTERACTABLE:
				StartCoroutine("InstantateObjects");
				break;
			case AugmentItemType.PREFAB_PLAYABLE:
					StartCoroutine("InstantateObjects");
					break;
			case AugmentItemType.PREFAB_STATIC:
					StartCoroutine("InstantateObjects");
					break;
		}
	}

	private	IEnumerator InstantateVideo (Videotype v) {
		
		Debug.Log ("I am not a video" + _trackableName + " , " + _augmentItem._assetBundlePrefab);
		
		_augmetedVideoPrefab = GameObject.Instantiate (PrefabBank._videoPrefab);
		_augmetedVideoButtonPrefab = GameObject.Instantiate (PrefabBank._videoPlayButtonPrefab);
		_augmetedVideoButtonIconPrefab = GameObject.Instantiate (PrefabBank._videoPlayButtonIconPrefab);
		_augmetedNoInternetIconPrefab = GameObject.Instantiate (PrefabBank._noInternetIconPrefab);

		Debug.Log("@@@@@@@@ " + (_augmetedPrefab == null));
			
		while(_augmetedVideoPrefab == null || _augmetedVideoButtonPrefab == null || _augmetedVideoButtonIconPrefab == null){
			yield return null;
		}
		
		_augmetedVideoPrefab.transform.SetParent(transform);
		_augmetedVideoButtonPrefab.transform.SetParent(transform);
		_augmetedVideoButtonIconPrefab.transform.SetParent(transform);
		_augmetedNoInternetIconPrefab.transform.SetParent(transform);

		// Lifts the no-internet icon 0.1 units along the target's local up axis, above the video
		// surface.
		_augmetedNoInternetIconPrefab.transform.localPosition = Vector3.up *0.1f;
			
		if(v == Videotype.FIT){
		
		} else if(v == Videotype.SCALED){
		
		}

		MediaPlayerCtrl _player = _augmetedVideoPrefab.GetComponent<MediaPlayerCtrl>();
		EMTPlayButton _playButton = _augmetedVideoButtonPrefab.GetComponent<EMTPlayButton>();
		// For video items the metadata string is the file name that the player opens.
		_player.m_strFileName = _augmentItem._itemMetaData;
		_player._playButton = _playButton;
		_playButton._videoPlayer = _player;
		_player._countdownText = _playButton.GetTextMesh();
		_player._playButtonIcon = _augmetedVideoButtonIconPrefab;
		_player._noInternetIcon = _augmetedNoInternetIconPrefab;

		// A video item may also name a prefab; it is spawned synchronously, as above, so _3DObject
		// can be set on the next line.
		if(!string.IsNullOrEmpty(_augmentItem._assetBundlePrefab)){
			StartCoroutine("InstantateObjects");
			_player._3DObject = _augmetedPrefab.transform;
		}

}
	
	private	IEnumerator InstantateObjects ()
	{	
		Debug.Log ("I am not a video" + _trackableName + " , " + _augmentItem._assetBundlePrefab);

		// The dictionary indexer throws if the bundle name has not been added to GD._assetBundles
		// yet.
		AssetBundle ab = GD._assetBundles[_augmentItem._assetBundleName];
		// The "as" cast yields null if the loaded asset is not a GameObject.
		_augmetedPrefab = Instantiate(ab.LoadAsset(_augmentItem._assetBundlePrefab)) as GameObject;

		Debug.Log("@@@@@@@@ " + (_augmetedPrefab == null));
		
		while(_augmetedPrefab == null){
			yield return null;
		}
		
		_augmetedPrefab.transform.SetParent(transform);
	}
}
