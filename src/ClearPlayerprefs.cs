/*
 * Wipes every saved preference and the downloaded versions folder under persistent data when the
 * scene starts.
 */
using UnityEngine;
using System.IO;

public class ClearPlayerprefs : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.DeleteAll ();
		if (Directory.Exists(Application.persistentDataPath + "/versions"))
		{
			Directory.Delete(Application.persistentDataPath + "/versions",true);
		}
	}
}
