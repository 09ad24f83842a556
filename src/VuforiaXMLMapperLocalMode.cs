#region Using Directives
//---------------------------------------------------
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;

//---------------------------------------------------
#endregion

[System.Serializable]
public class VuforiaXMLMapperLocalMode : MonoBehaviour 
{
    #region Variable Declarations
    //---------------------------------------------------
    private string _serverPath = "http://downloads.example/demo/assets/unity3d/versions/";
    private string _rootFolder;
    private string _filename;
    private string _completeLocalPath;
    public VOVuforiaMappingXML _localFile;

    public string _xmlMapFileName;
    /// <summary>
    /// Shown after a broken version folder is removed; its two buttons decide whether loading
    /// resumes.
    /// </summary>
    public GameObject _DialogError;

    private WWW _wwwMapXML;
    /// <summary>
    /// Gates the loading part of Start. It is set when no versions folder exists, when no broken
    /// folder is found, or by the update-later button.
    /// </summary>
    private bool _canStartLoading;
    /// <summary>
    /// Number of the first version folder found broken; it stays 0 until one is found.
    /// </summary>
    private int _currutpedVersion;
    private int _directoryCount;

    /// <summary>
    /// True only when the last check stopped on a broken folder, because each complete folder sets
    /// it back to false.
    /// </summary>
    private bool _canCallDeletCurruptedFiles;

    //---------------------------------------------------
    #endregion


    #region Mono Methods
    //---------------------------------------------------
    private void Awake()
    {
        _rootFolder = Application.persistentDataPath + "/versions/";
        // Hidden at startup, so only a broken version brings it up.
        _DialogError.SetActive(false);
    }

    /// <summary>
    /// Checks the local version folders, then merges each folder's mapping and asset bundle into
    /// shared state before loading the Setup2 scene. With no versions folder it goes straight to
    /// the scene. If a broken folder is found, it ends after showing the dialog, and the scene
    /// waits for a button.
    /// </summary>
    IEnumerator Start()
    {
        if (Directory.Exists(_rootFolder))
        {
            yield return _CheckLocalFiles();
        }
        else
        {
            _canStartLoading = true;
        }

        if (_canStartLoading == true)
        {
            GD._shouldLoadDataSet = false;

            if (Directory.Exists(_rootFolder))
            {
                // Counted again here, after any deletion; the loop below expects folders named v1
                // to vN.
                GD._directoryCount = Directory.GetDirectories(_rootFolder).Length;

                if (GD._augmentItems != null)
                {
                    GD._augmentItems.Clear();
                    // Bundles still loaded from the last visit are unloaded, or their files can't be loaded again.
                    foreach (AssetBundle bundle in GD._assetBundles.Values)
                    {
                        if (bundle != null) bundle.Unload(false);
                    }
                    // Cleared because _LoadXML adds bundles with Dictionary.Add, which throws on a
                    // key that is already present.
                    GD._assetBundles.Clear();
                }
                else
                {
                    GD._augmentItems = new VOVuforiaMappingXML();
                    GD._assetBundles = new Dictionary<string, AssetBundle>();
                }

                // Example: with folders v1 and v2 it loads mapv1.xml and the bundle abv1, then
                // mapv2.xml and abv2.
                for (int i = 1; i <= GD._directoryCount; i++)
                {
                    GD._shouldLoadDataSet = true;
                    _filename = "mapv" + i + ".xml";
                    _completeLocalPath = _rootFolder + "v" + i + "/" + _filename;

                    yield return _LoadXML(i);
                }
                
            }
            SceneManager.LoadScene("Setup2");
        }
    }

    IEnumerator _CheckLocalFiles()
    {
       
        // The rollback runs at once; the half-second wait follows it, and GD._isCancleHit is reset
        // before Start continues.
        _RollBacktoStableVersion();
        yield return new WaitForSeconds(0.5f);
        GD._isCancleHit = false;
        
        
    }

    /// <summary>
    /// A folder with fewer than four files counts as incomplete. The first such folder sets the
    /// saved AppVersion to the number before it, and that folder and every later one are marked for
    /// deletion.
    /// </summary>
    private void _RollBacktoStableVersion()
    {
        string[] files;
        _directoryCount = Directory.GetDirectories(_rootFolder).Length;
        if (Directory.Exists(_rootFolder))
        {

            for (int i = 1; i <= _directoryCount; i++)
            {
                files = Directory.GetFiles(_rootFolder + "v" + i);

                for (int j = 0; j < files.Length; j++)
                {
                    // .DS_Store files are deleted before the count below, so they never help a
                    // folder reach four files.
                    if(files[j].Contains(".DS_Store"))
                    {
                        File.Delete(files[j]);
                    }
                    Debug.Log("Filecount for v " + i + ":::" + files[j]);
                }

                // Example: v1 has 4 files and v2 has 3, so AppVersion becomes 1 and every folder
                // from v2 onward is removed.
                if (Directory.GetFiles(_rootFolder + "v" + i).Length < 4)
                {
                    GD._currentAppVersion = i - 1;
                    PlayerPrefs.SetInt("AppVersion", GD._currentAppVersion);
                    
                    _currutpedVersion = i;
                    _canCallDeletCurruptedFiles = true;
                    break;
                    
                }
                _canCallDeletCurruptedFiles = false;
            }

            // Called whether or not a broken folder was found; the flag decides whether it deletes
            // or allows loading.
            _DeletCurruptedVersions(_currutpedVersion, _directoryCount);
        }
    }

    private void _DeletCurruptedVersions(int startIndex, int endIndex)
    {
        Debug.Log("Start :: " + startIndex + "End Index :: " + endIndex);
        if (_canCallDeletCurruptedFiles)
        {
            _canCallDeletCurruptedFiles = false;
            // Example: start 2 and end 3 give length 2, which removes v2 and v3; a folder that is
            // missing is only logged.
            int length = ( endIndex - startIndex ) + 1;
            for (int i = 0; i < length; i++)
            {
                if (Directory.Exists(_rootFolder + "v" + (startIndex + i)))
                {
                    Debug.Log("StartIndex v" + (startIndex + i) + " Dose exiest");
                    Directory.Delete(_rootFolder + "v" + (startIndex + i), true);
                }
                else
                {
                    Debug.Log("StartIndex v" + (startIndex + i) + " Dosenot exiest");
                }
                
            }

            // Loading stays blocked until a dialog button is pressed.
            _DialogError.SetActive(true);
        }
        else
        {
            _canStartLoading = true;
        }
    }

    public void Dialog_UpdateNow_Btn()
    {
        // Leaves without loading anything; the broken versions are already deleted.
        SceneManager.LoadScene("mainmenu");
    }

    public void Dialog_UpdateLater_Btn()
    {
        _DialogError.SetActive(false);
        _canStartLoading = true;
        // Start runs again from the top, so the check repeats on the remaining folders before
        // loading.
        StartCoroutine("Start");

    }

    

    #endregion

    /// <summary>
    /// Reads one version's mapping file from _completeLocalPath, which the caller sets, and appends
    /// its items to GD._augmentItems. It then loads that folder's bundle file abvN and waits one
    /// second after each step.
    /// </summary>
    IEnumerator _LoadXML(int i)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(VOVuforiaMappingXML));
        using (FileStream stream = new FileStream(_completeLocalPath, FileMode.Open))
        {
            VOVuforiaMappingXML localFile = serializer.Deserialize(stream) as VOVuforiaMappingXML;
            GD._augmentItems.Merge(localFile);
            Debug.Log("after :   " + GD._augmentItems._items.Count);
            
        }
        
        yield return new WaitForSeconds(1);

        _filename = "abv" + i;
        _completeLocalPath = _rootFolder + "v" + (i) + "/" + _filename;
        // The key is the file name, such as abv2, so each version holds one entry.
        GD._assetBundles.Add(_filename, AssetBundle.LoadFromFile(_completeLocalPath));
        yield return new WaitForSeconds(1);
    }


}
