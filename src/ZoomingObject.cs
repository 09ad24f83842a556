/*
 * Records this transform and its starting local scale on Awake so that scale can be restored
 * later.
 */
using UnityEngine;

public class ZoomingObject : MonoBehaviour
{
    public Transform _zoomingObjectref;
    public Vector3 _defaultScale;

	void Awake ()
    {
        _zoomingObjectref = transform;
        _defaultScale = transform.localScale;
	}

    public void _ResetToDefalutScale()
    {
        transform.localScale = _defaultScale;
    }
}
