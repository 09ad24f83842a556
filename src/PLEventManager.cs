/*
 * Static hub of events that lets senders and listeners in different scenes avoid referencing each
 * other. Each Notify_ method raises its event only when a handler is attached, so notifying with
 * no listeners does nothing instead of throwing. Listeners such as the sequence managers and
 * videoplayerUI attach in OnEnable and detach in OnDisable. Because the events are static, a
 * handler left attached keeps its component reachable and is still called after that component's
 * scene is gone.
 */
using UnityEngine;

public class PLEventManager : MonoBehaviour
{
    /// <summary>
    /// Shared signature for every parameterless event here; handlers take nothing and return
    /// nothing.
    /// </summary>
    public delegate void EventsWithoudParams();
    /// <summary>
    /// videoplayerUI listens and responds by pausing the players and switching to the 3D object
    /// view.
    /// </summary>
    public static event EventsWithoudParams VideoReachedEnd;
    public static void Notify_VideoReachedEnd()
    {
        // Handlers run synchronously in attach order; if one throws, later handlers are skipped
        // and the exception reaches the caller of Notify_.
        if (VideoReachedEnd != null)
        {
            VideoReachedEnd();
        }
    }


    /// <summary>
    /// Paired with UnMuteInGamePlay; videoplayerUI sets every MediaPlayerCtrl volume to 0 on this
    /// one and to 1 on the other.
    /// </summary>
    public static event EventsWithoudParams MuteInGamePlay;
    public static void Notify_MuteInGamePlay()
    {
        if (MuteInGamePlay != null)
        {
            MuteInGamePlay();
        }
    }

    public static event EventsWithoudParams UnMuteInGamePlay;
    public static void Notify_UnMuteInGamePlay()
    {
        if (UnMuteInGamePlay != null)
        {
            UnMuteInGamePlay();
        }
    }

    public static event EventsWithoudParams InternetGoneInGamePlay;
    public static void Notify_InternetGoneInGamePlay()
    {
        if (InternetGoneInGamePlay != null)
        {
            InternetGoneInGamePlay();
        }
    }

    public static event EventsWithoudParams InternetAvailableInGamePlay;
    public static void Notify_InternetAvailableInGamePlay()
    {
        if (InternetAvailableInGamePlay != null)
        {
            InternetAvailableInGamePlay();
        }
    }

    public static event EventsWithoudParams VersionDownloadStartEvent;
    public static void Notify_VersionDownloadStartEvent()
    {
        if (VersionDownloadStartEvent != null)
        {
            VersionDownloadStartEvent();
        }
    }


    public static event EventsWithoudParams VersionDownloadFinishEvent;
    public static void Notify_VersionDownloadFinishEvent()
    {
        if (VersionDownloadFinishEvent != null)
        {
            VersionDownloadFinishEvent();
        }
    }


    /// <summary>
    /// Raised by SequenceManager, after it sets GD._isCancleHit, when the user confirms cancel or
    /// acknowledges a download error.
    /// </summary>
    public static event EventsWithoudParams VersionDownloadAbortEvent;
    public static void Notify_VersionDownloadAbortEvent()
    {
        if (VersionDownloadAbortEvent != null)
        {
            VersionDownloadAbortEvent();
        }
    }


    public static event EventsWithoudParams CheckNextMappingXMLEvent;
    public static void Notify_CheckNextMappingXMLEvent()
    {
        if (CheckNextMappingXMLEvent != null)
        {
            CheckNextMappingXMLEvent();
        }
    }


    public static event EventsWithoudParams CheckNextDataSetEvent;
    public static void Notify_CheckNextDataSetEvent()
    {
        if (CheckNextDataSetEvent != null)
        {
            CheckNextDataSetEvent();
        }
    }


    public static event EventsWithoudParams CheckNextAssetBundleEvent;
    public static void Notify_CheckNextAssetBundleEvent()
    {
        if (CheckNextAssetBundleEvent != null)
        {
            CheckNextAssetBundleEvent();
        }
    }


    public static event EventsWithoudParams MappingXMLDownloadedEvent;
    public static void Notify_MappingXMLDownloadedEvent()
    {
        if (MappingXMLDownloadedEvent != null)
        {
            MappingXMLDownloadedEvent();
        }
    }

    public static event EventsWithoudParams AssetBundleReadyEvent;
    public static void Notify_AssetBundleReadyEvent()
    {
        if (AssetBundleReadyEvent != null)
        {
            AssetBundleReadyEvent();
        }
    }


    /// <summary>
    /// SequenceManagerLocalMode responds by setting GD._isDataSetDownloaded and loading Setup2 a
    /// second later.
    /// </summary>
    public static event EventsWithoudParams DataSetReadyEvent;
    public static void Notify_DataSetReadyEvent()
    {
        if (DataSetReadyEvent != null)
        {
            DataSetReadyEvent();
        }
    }


    /// <summary>
    /// Both sequence managers attach; SequenceManager opens its error panel in response.
    /// </summary>
    public static event EventsWithoudParams DownloadFailEvent;
    public static void Notify_DownloadFailEvent()
    {
        if (DownloadFailEvent != null)
        {
            DownloadFailEvent();
        }
    }

    /// <summary>
    /// The tracked-object events pass the marker's GameObject, and videoplayerUI searches its
    /// children for info and media components.
    /// </summary>
    public delegate void EventsWithGameObjectParams(GameObject g);
    public static event EventsWithGameObjectParams CurrentlyTrackedObjectEvent;
    public static void Notify_CurrentlyTrackedObjectEvent(GameObject CTGO)
    {
        if (CurrentlyTrackedObjectEvent != null)
        {
            CurrentlyTrackedObjectEvent(CTGO);
        }
    }

    public static event EventsWithGameObjectParams CurrentlyLoseTrackedObjectEvent;
    public static void Notify_CurrentlyLoseTrackedObjectEvent(GameObject CTGO)
    {
        if (CurrentlyLoseTrackedObjectEvent != null)
        {
            CurrentlyLoseTrackedObjectEvent(CTGO);
        }
    }

    /// <summary>
    /// Carries a screen position; videoplayerUI casts a ray from the AR camera through it to find
    /// the tapped play button.
    /// </summary>
    public delegate void EventsWithVector2Params(Vector2 pos);
    public static event EventsWithVector2Params VideoClickEvent;
    public static void Notify_VideoClickEvent(Vector2 touchPos)
    {
        if (VideoClickEvent != null)
        {
            VideoClickEvent(touchPos);
        }
    }

    public delegate void EventsWithFloatParams(float g);
    public static event EventsWithFloatParams UpdateProgressEvent;
    public static void Notify_UpdateProgressEvent(float _progressValue)
    {
        if (UpdateProgressEvent != null)
        {
            UpdateProgressEvent(_progressValue);
        }
    }
}
