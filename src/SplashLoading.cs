/*
 * Turns the object 20 degrees around Z per frame, so speed follows frame rate.
 */
using UnityEngine;
public class SplashLoading : MonoBehaviour
{
	void Update()
	{
		transform.Rotate(new Vector3(0,0,20));
	}
}
