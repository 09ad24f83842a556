/*
 * Shows or hides an info marker canvas and keeps a button label matching its visibility. Start,
 * toggling and swapping the canvas each record the state, so a later resume can restore it after a
 * forced hide.
 */
using UnityEngine;
using UnityEngine.UI;


public class InfoBoxToggler : MonoBehaviour
{

    [SerializeField]
    private GameObject _infoBoxCanvas;

    [SerializeField]
    private Text _label;

    /// <summary>
    /// Last visibility set by Start, _Toggle or _UpdateShowHideButton; _ForcefullyHide leaves it
    /// alone, so _ResumeAsIs undoes the hide.
    /// </summary>
    bool _infoBoxCanvasLastState;


    // Use this for initialization
    void Start ()
    {
        _label.text = _infoBoxCanvas.activeSelf ? "Hide Info Markers" : "Show Info Marker";
        _infoBoxCanvasLastState = _infoBoxCanvas.activeSelf;
    }

    public void _Toggle (  )
	{
        _infoBoxCanvas.SetActive(!_infoBoxCanvas.activeSelf);
        _label.text = _infoBoxCanvas.activeSelf ? "Hide Info Markers" : "Show Info Marker";

        //record state
        _infoBoxCanvasLastState = _infoBoxCanvas.activeSelf;
    }

    public void _UpdateShowHideButton ( GameObject infoBoxCanvasRef )
    {
        _infoBoxCanvas = infoBoxCanvasRef;
        _label.text = _infoBoxCanvas.activeSelf ? "Hide Info Markers" : "Show Info Marker";

        //record state
        _infoBoxCanvasLastState = _infoBoxCanvas.activeSelf;

    }

    //no state change required
    public void _ResumeAsIs () 
    {
        _infoBoxCanvas.SetActive(_infoBoxCanvasLastState);
    }

    //this case info markers are forcefully hiden
    public void _ForcefullyHide ()
    {
        _infoBoxCanvas.SetActive( false );
    }

}
