/*
 * Sets a UILabel's effect colour alpha to from + (to − from) × factor as the tween runs. Begin
 * takes the current alpha as from. For example, from 1 to 0 at factor 0.25 gives 0.75.
 */
using UnityEngine;

/// <summary>
/// Tweens the alpha of a label's effect colour.
/// </summary>
public class TweenLabelEffectAlpha : UITweener
{
	public float from;
	public float to;

	public static TweenLabelEffectAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenLabelEffectAlpha tween = Begin<TweenLabelEffectAlpha>(go, duration);
		tween.from = go.GetComponent<UILabel>().effectColor.a;
		tween.to = alpha;
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		UILabel label = GetComponent<UILabel>();
		label.effectColor.a = from + (to - from) * factor;
	}
}
