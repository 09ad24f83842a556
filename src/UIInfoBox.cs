/*
 * Opens and closes an info panel and swaps a button icon between plus and minus to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoBox : MonoBehaviour {

    [SerializeField]
    Transform _cameraRef;

    [SerializeField]
    Sprite _plusIcon;

    [SerializeField]
    Sprite _minusIcon;

    [SerializeField]
    Image _iconButton;

    [SerializeField]
    GameObject _InfoPanel;

    bool _isInfoVisible;

    /// <summary>
    /// Every assignment refreshes the panel and icon through _UpdateView, even when the value is
    /// the same.
    /// </summary>
    bool _IsInfoVisible
    {
        get{
            return _isInfoVisible;
        }
        set
        {
            _isInfoVisible = value;
            _UpdateView();
        }
    }
    void Awake () {

        // The panel starts collapsed, showing the plus icon.
        _IsInfoVisible = false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void _ToggleInfoBox()
    {
        _IsInfoVisible = !_IsInfoVisible;
    }

    void _UpdateView()
    {
        _InfoPanel.SetActive(_IsInfoVisible);
        _iconButton.sprite = _IsInfoVisible ? _minusIcon : _plusIcon;
    }
}
