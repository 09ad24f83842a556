// Stand-in for the iTween library: ScaleTo eases localScale, Stop ends it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, pingPong }
	public enum EaseType { linear, easeInOutCubic }

	private Vector3 _from, _to;
	private float _time, _elapsed;
	private LoopType _loopType;
	private EaseType _easeType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween._from = target.transform.localScale;
		tween._to = (Vector3)args["scale"];
		tween._time = Convert.ToSingle(args["time"]);
		tween._elapsed = 0;
		tween._loopType = args["looptype"] is LoopType l ? l : LoopType.none;
		// With no easetype this eases linearly, whereas iTween defaults to easeOutExpo.
		tween._easeType = args["easetype"] is EaseType e ? e : EaseType.linear;
		tween.enabled = true;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.enabled = false;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		float p = _time > 0 ? _elapsed / _time : 1;
		if (_loopType == LoopType.pingPong) { p %= 2; if (p > 1) p = 2 - p; }
		else if (p >= 1) { p = 1; enabled = false; }
		if (_easeType == EaseType.easeInOutCubic) p = p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
		transform.localScale = Vector3.Lerp(_from, _to, p);
	}
}
