/*
 * Waits the Inspector-set number of seconds after start, then loads the Setup2 scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class SplashScreenToARscene : MonoBehaviour
{
    public float _waitTimeInSec;

	IEnumerator Start()
    {
	  yield return new WaitForSeconds(_waitTimeInSec);
        SceneManager.LoadSceneAsync("Setup2");
	} 
}
