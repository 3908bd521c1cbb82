// Stand-in for NGUI's tweens: the NGUI asset is not to be had here. A tween moves a factor from 0
// to 1 over its duration after its delay, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float startTime = -1f;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}

		tween.duration = duration;
		tween.delay = 0f;
		tween.startTime = -1f;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		if (startTime < 0f)
		{
			startTime = Time.time + delay;
		}

		if (Time.time < startTime)
		{
			return;
		}

		// This stub never reads ignoreTimeScale and always times on Time.time, unlike NGUI, which
		// with that flag set runs on real time, unaffected by Time.timeScale.
		float factor = duration > 0f ? Mathf.Clamp01((Time.time - startTime) / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
