using UnityEngine;

/// <summary>
/// Flies from one world position to another along a curve bowed sideways by side.
/// </summary>
public class TweenRoundedFly : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public float side;

	public static TweenRoundedFly Begin(GameObject go, float duration, Vector3 to)
	{
		TweenRoundedFly tween = Begin<TweenRoundedFly>(go, duration);
		tween.from = go.transform.position;
		tween.to = to;
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		transform.position = Vector3.Lerp(from, to, factor) + new Vector3(side * Mathf.Sin(factor * Mathf.PI), 0f);
	}
}
