/*
 * Decides where the app goes after launch. Start seeds the stored AppVersion from
 * GD.BASE_VERSION_NO on first run and copies it into GD._currentAppVersion. After a one-second
 * pause it either fetches the server's version XML or, offline, goes straight to the main menu.
 * _CrossCheckAppVersion loads Setup1 when the server version is newer and mainmenu otherwise;
 * request and parse failures fall back to _ContinueToMainMenu.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class preLoading : MonoBehaviour
{
    private string _rootFolder;
    private string _completeLocalPath;
    private VOVuforiaMappingXML _mapperxml;
    private string _serverVersionXMLPath = "http://versions.example/demo/assets/unity3d/GetLatestAppVersion.xml";
    
    private void _Start()
    {
        PlayerPrefs.DeleteAll();
    }

    IEnumerator Start()
    {
        
        _rootFolder = Application.persistentDataPath + "/versions/";

        // The key is seeded only when absent, so any stored value is never overwritten here.
        if (!PlayerPrefs.HasKey("AppVersion"))
        {
            PlayerPrefs.SetInt("AppVersion", GD.BASE_VERSION_NO);
        }

        GD._currentAppVersion = PlayerPrefs.GetInt("AppVersion");
        Debug.Log("GD._currentAppVersion :: " + GD._currentAppVersion);
        yield return new WaitForSeconds(1);
        if (GD._isInternetAvailable)
        {
            StartCoroutine("_CrossCheckAppVersion");
        }
        else
        {
            // Offline, the app goes on to the main menu with the version check not done.
            _ContinueToMainMenu();
        }
    }

    IEnumerator _CrossCheckAppVersion()
    {
        Debug.Log("Loading Version XML from server...");
        WWW _wwwVersionXML = new WWW(_serverVersionXMLPath);
        VOServerVersionXML _serverVersionXML = null;
        yield return _wwwVersionXML;

        if (_wwwVersionXML.error == null)
        {
            Debug.Log(_wwwVersionXML.text);
            Debug.Log("XML from server was loaded succesfully.");
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(VOServerVersionXML));
            try
            {
                // DTD processing is prohibited and no resolver is set, so the document cannot pull
                // in external entities; malformed XML or a wrong root element throws and lands in
                // the catch.
                _serverVersionXML = ser.Deserialize(System.Xml.XmlReader.Create(new System.IO.StringReader(_wwwVersionXML.text), new System.Xml.XmlReaderSettings { ProhibitDtd = true, XmlResolver = null })) as VOServerVersionXML;
                // The comparison is strictly greater: server 5 against local 4 loads Setup1, while
                // 4 against 4 loads mainmenu with _nextAvailableVersion set to -1.
                if (_serverVersionXML._version > GD._currentAppVersion)
                {
                    GD._nextAvailableVersion = _serverVersionXML._version;
                    GD._isUpdateAvailabe = true;
                    SceneManager.LoadSceneAsync("Setup1");
                    Debug.Log("New version is available for download :: " + GD._nextAvailableVersion);
                }
                else
                {
                    GD._nextAvailableVersion = -1;
                    GD._isUpdateAvailabe = false;
                    Debug.Log("New version is unavailable for download :: ");
                    SceneManager.LoadSceneAsync("mainmenu");
                }
            }
            catch (Exception e)
            {
                _serverVersionXML = null;
                _ContinueToMainMenu();
                Debug.Log("Exception caught :: " + e.Message);
            }
        }
        else
        {
            _ContinueToMainMenu();
            Debug.LogError(_wwwVersionXML.error);
        }
        _wwwVersionXML.Dispose();
    }

    private void _ContinueToMainMenu()
    {
        GD._isVersionCheckDone = false;
        SceneManager.LoadSceneAsync("mainmenu");
        Debug.Log("XML from server failed.");
    }
}
