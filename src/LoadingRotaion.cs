/*
 * Animates a loading image by raising its fill one percent per frame and wrapping back to empty
 * after it is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingRotaion : MonoBehaviour {

	[Range(0,100)]
	public float _progress;
	public Image _loadingObject;
	
	void Update () 
	{
		if(_loadingObject!=null && _loadingObject.gameObject.activeSelf)
		{
			if(_progress < 100)
			{
				_progress++;
			}
			else 
			{
				_progress = 0;
			}
			_loadingObject.fillAmount = _progress/100;

		}
	}
}
