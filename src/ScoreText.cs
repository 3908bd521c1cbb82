/*
 * A floating score label that moves itself under the score panel when it starts. When animated, it
 * flies to the panel's floating score target, or to the panel itself, then fades as a ghost and
 * deactivates. ResettAlpha schedules the fade of the text, its backing and the label effect so
 * that the fade ends with the animation, and it fires onFinished once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreText : TextAnimation
{
    public AnimationCurve popCurve;
    public AnimationCurve flyCurve;

    /// <summary>
    /// Length of the closing fade, taken from the end of animDuration.
    /// </summary>
    public float FadeOutTime = 0.4f;

    public override void Start () {
        base.Start();

        transform.SetParent(ScorePanel.instance.transform);
    }

    public override void StartAnimation(bool follow = true) {
        Vector3 p = ScorePanel.instance.transform.position;
		if (ScorePanel.instance.floatingScoreTextTarget != null) {
			p = ScorePanel.instance.floatingScoreTextTarget.position;
		}
        // A one-second flight after 0.1 s, which ignores time scale so it still runs when
        // Time.timeScale is 0.
        var twn = TweenRoundedFly.Begin(gameObject, 1, p);
        twn.delay = 0.1f;
        twn.from = transform.position;
        twn.ignoreTimeScale = true;

        // The curve's side comes from the label's x position; for example, x 360 gives 1.5 and x
        // -180 gives -0.75.
        twn.side = gameObject.transform.localPosition.x / 360 * 1.5f;
        NGUITools.SetActive(gameObject, true);
        EventDelegate.Set(twn.onFinished, delegate() {
            
            UIUtils.AnimateGhost(gameObject, 2, 0.5f, null, null);
            NGUITools.SetActive(gameObject, false);
        });
    }

    public void ResettAlpha() {
        // Runs only when both the global and the per-label alpha flags are on.
        if (GlobalSetup.alphaAnimations && alphaAnimations) {
            float effectAlpha = 0.3f;

            float to = 1;

            float toAlpha = 0f;

            textNgui.alpha = to;

            // The fade ends exactly at animDuration; for example, 1.0 - 0.4 means it starts at 0.6
            // s.
            float delay = animDuration - FadeOutTime;

            var twn1 = TweenAlpha.Begin(textNgui.gameObject, FadeOutTime, toAlpha);
            twn1.ignoreTimeScale = false;
            twn1.from = to;
            twn1.delay = delay;

            if (back != null) {
                var twn2 = TweenAlpha.Begin(back.gameObject, FadeOutTime, toAlpha);
                twn2.ignoreTimeScale = false;
                twn2.delay = delay;
            }

            var twn3 = TweenLabelEffectAlpha.Begin(textNgui.gameObject, FadeOutTime, effectAlpha);
            twn3.ignoreTimeScale = false;
            twn3.delay = delay;

            // onFinished is cleared after its call, so it runs at most once.
            EventDelegate.Set(twn1.onFinished, delegate () {
                if (onFinished != null) {
                    onFinished();
                    onFinished = null;
                }
            }, true);

            textNgui.alpha = to;
        }
    }

    IEnumerator TweenToScore() {
        float t = 0;

        Vector3 origPos = transform.position;
        Vector3 targetPos = transform.parent.position;
		if (ScorePanel.instance.floatingScoreTextTarget != null) {
			targetPos = ScorePanel.instance.floatingScoreTextTarget.position;
		}

        while(true) {
            t += Time.deltaTime / (animDuration * 0.5f);

            transform.position = origPos + Vector3.up * 0.1f + Vector3.up * Mathf.Sin(popCurve.Evaluate(t) * 180 * Mathf.Deg2Rad) * 0.1f;

            if (t >= 1) {
                break;
            }

            yield return null;
        }

        origPos = transform.position;
        t = 0;

        while(true) {
            t += Time.deltaTime / (animDuration * 0.5f);

            transform.position = Vector3.Lerp(origPos, targetPos, flyCurve.Evaluate(t));

            yield return null;
        }
    }
}
