/*
 * Copies prefab references assigned in the inspector into static fields during Awake, so other
 * code can reach them through the class; they stay null until an instance wakes, and each later
 * instance overwrites them.
 */
using UnityEngine;

public class PrefabBank : MonoBehaviour {
	
	public GameObject _videoPrefabRef;
	public GameObject _videoPlayButtonPrefabRef;
	public GameObject _videoPlayButtonIconPrefabRef;
	public GameObject _noInternetIconPrefabRef;
	public GameObject _infobtnRef;

	public static GameObject _videoPrefab;
	public static GameObject _videoPlayButtonPrefab;
	public static GameObject _videoPlayButtonIconPrefab;
	public static GameObject _noInternetIconPrefab;
	public static GameObject _infobtn;


	void Awake()
	{
		_videoPrefab = _videoPrefabRef;
		_videoPlayButtonPrefab = _videoPlayButtonPrefabRef;
		_videoPlayButtonIconPrefab = _videoPlayButtonIconPrefabRef;
		_noInternetIconPrefab = _noInternetIconPrefabRef;
		_infobtn = _infobtnRef;
	}
}
