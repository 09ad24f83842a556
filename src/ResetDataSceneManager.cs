/*
 * Waits one second after the scene starts, then loads the Setup2 scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ResetDataSceneManager : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Setup2");
    }
}
