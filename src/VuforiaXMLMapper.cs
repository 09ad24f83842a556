#region Using Directives
//----------------------------------------------

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
//----------------------------------------------
#endregion

[System.Serializable]
public class VuforiaXMLMapper : MonoBehaviour , ICancler
{
    #region Variable Declarations
    //----------------------------------------------
    private string _serverPath = "http://downloads.example/demo/assets/unity3d/versions/";
    private string _rootFolder;
    private string _filename;
    /// <summary>
    /// Set by StartXMLLoadingProcess to the persistent data path, then /versions/S/mapS.xml, where
    /// S is the next version string.
    /// </summary>
    private string _completeLocalPath;
    public VOVuforiaMappingXML _augmentItems;
    /// <summary>
    /// The running request; Update reads its progress, and a successful load or _CancleDownload
    /// disposes it.
    /// </summary>
    private WWW _wwwMapXML;

    /// <summary>
    /// True while a request runs; it gates progress reports and the offline failure notice.
    /// </summary>
    private bool _canShowProgress;
    /// <summary>
    /// Highest progress reported so far; reset to zero for each request.
    /// </summary>
    private float _currentProgressVal;


    //----------------------------------------------
    #endregion

    #region Mono Methods
    //----------------------------------------------
    private void Awake()
    {
    }
    private void OnEnable()
    {
        // Each enable subscribes once and each disable unsubscribes, so a disabled mapper ignores
        // version download starts.
        PLEventManager.VersionDownloadStartEvent += PLEventManager_VersionDownloadStart_EH;
    }
    private void OnDisable()
    {
        PLEventManager.VersionDownloadStartEvent -= PLEventManager_VersionDownloadStart_EH;
    }
    //----------------------------------------------
    #endregion



    #region Event Handlers
    //----------------------------------------------
    void PLEventManager_VersionDownloadStart_EH()
    {
        StartXMLLoadingProcess();
    }

    //----------------------------------------------
    #endregion

    #region Private Methods
    //----------------------------------------------

    public void StartXMLLoadingProcess()
    {
        // Example: version string S gives the folder versions/S/ and, below, the file mapS.xml;
        // the URL appends the same S and file name to the server path.
        _rootFolder = Application.persistentDataPath + "/versions/" + GD._nextAvailableDownloadingVersionString() + "/";
        if (!Directory.Exists(_rootFolder))
            Directory.CreateDirectory(_rootFolder);

        Debug.Log("Directary created   :: " + _rootFolder);

        _filename = "map" + GD._nextAvailableDownloadingVersionString() + ".xml";
        _completeLocalPath = _rootFolder + _filename;

        // A fresh object replaces the result of any earlier version before the download starts.
        _augmentItems = new VOVuforiaMappingXML();
        _LoadXMLFromWeb();
    }

    private void Update()
    {
        // Losing the connection mid-download sends the failure event once, because the flag is
        // cleared; the request itself is not stopped.
        if (!GD._isInternetAvailable && _canShowProgress)
        {
            _canShowProgress = false;
            PLEventManager.Notify_DownloadFailEvent();
        }
        // Progress is sent only when it grows: 0.4 and then 0.4 again sends nothing, and a later
        // 0.55 sends once.
        if ((_canShowProgress) && (_wwwMapXML != null) && (_currentProgressVal < _wwwMapXML.progress))
        {
            _currentProgressVal = _wwwMapXML.progress;
            PLEventManager.Notify_UpdateProgressEvent(_wwwMapXML.progress);
        }
    }

    private void _SaveXML()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(VOVuforiaMappingXML));
        // FileMode.Create replaces an existing file; the saved content is the reserialized object,
        // not the raw downloaded text.
        using (FileStream stream = new FileStream(_completeLocalPath, FileMode.Create))
        {
            serializer.Serialize(stream, _augmentItems);
        }
    }

    #region Loading From Server
    private void _LoadXMLFromWeb()
    {
        // The coroutine runs on this component, so StopAllCoroutines in _CancleDownload ends it.
        StartCoroutine("_LoadXMLFromServer");
    }

    IEnumerator _LoadXMLFromServer()
    {
        Debug.Log("Loading XML from server...");

        _canShowProgress = true;
        _currentProgressVal = 0.0f;

        Debug.Log(_serverPath + GD._nextAvailableDownloadingVersionString() + "/" + _filename);
        _wwwMapXML = new WWW(_serverPath + GD._nextAvailableDownloadingVersionString() + "/" + _filename);
        // Stores this mapper in GD._commonDownloader; only the success branch sets it back to
        // null.
        GD._commonDownloader = this;
        yield return _wwwMapXML;
        if (_wwwMapXML.error == null)
        {
            Debug.Log("XML from server was loaded succesfully.");

            //--parse and cache the xml file --
            XmlSerializer serializer = new XmlSerializer(typeof(VOVuforiaMappingXML));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With no resolver, external DTDs and entities named in the downloaded text are not
            // fetched.
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(_wwwMapXML.text), settings))
            {
                _augmentItems = serializer.Deserialize(reader) as VOVuforiaMappingXML;
            }

            // The size text is parsed with the invariant culture, so "2.5" reads as two and a half
            // on any device locale; each loaded version adds to the running total.
            GD._estimatedDownloadSize += (float.Parse(_augmentItems._size, System.Globalization.CultureInfo.InvariantCulture));
            //------------------------------------------
            _SaveXML();

            _canShowProgress = false;
            GD._commonDownloader = null;
            _wwwMapXML.Dispose();

            // The next mapping check is triggered only after the file is saved.
            PLEventManager.Notify_CheckNextMappingXMLEvent();

            //-------------------------
        }
        else//Fail to load 
        {
            // On error nothing is parsed or saved; only the failure event is raised.
            PLEventManager.Notify_DownloadFailEvent();
            Debug.Log("XML from server failed.");

        }
    }

    #endregion
    //----------------------------------------------
    #endregion


    #region Icancel
    //----------------------------------------------
    public void _CancleDownload()
    {
        // The coroutine is stopped before the request is disposed, so it cannot resume against a
        // disposed object; setting the field to null stops Update's progress reports.
        StopAllCoroutines();
        _wwwMapXML.Dispose();
        _wwwMapXML = null;
    }
    //----------------------------------------------
    #endregion
}
