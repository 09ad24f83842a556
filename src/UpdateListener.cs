using UnityEngine;
using UnityEngine.UI;

public class UpdateListener : MonoBehaviour {
	private bool _isPlaying;

	void Update () {

		// Runs every frame and hides itself when the app type is 0.
		if(0 == PlayerPrefs.GetInt("apptype")) {
			this.gameObject.SetActive(false);
			return;
		}

		Debug.Log("Check Update :::  "+GD._isUpdateAvailabe);

		// _isPlaying makes sure the tween starts only once per update-available period.
		if(GD._isUpdateAvailabe && !_isPlaying)
		{
			_isPlaying = true;
			GetComponent<Image>().enabled = true;
			_Starpingpong();
		}

		if(!GD._isUpdateAvailabe)
		{
			_isPlaying = false;

			// The icon is hidden, not deactivated, so this Update keeps running and shows it when an
			// update becomes available.
			if(GetComponent<Image>().enabled)
			{
				iTween.Stop(this.gameObject);
				// The scale is reset after stopping the tween so the next pulse starts from normal
				// size.
				this.transform.localScale = Vector3.one;
				GetComponent<Image>().enabled = false;
			}
		}

	}

	void _Starpingpong()
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one*1.5f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
	}
}
