/*
 * Pulses the object's local scale in an endless coroutine: it grows from the start scale divided
 * by 1.1 to the start scale times 1.1 over one Timer of 0.8, then shrinks back over a second.
 * Start records the base scale, StartAnimate restarts the loop, and StopAnimating halts it and
 * puts the base scale back.
 */
using UnityEngine;
using System.Collections;
using Util;

public class Animate : MonoBehaviour {
	private Vector3 initialScale;

	// Use this for initialization
	void Start () {
		// Every pulse and the reset in StopAnimating are computed from this value, so any scale
		// set on the object later is overwritten.
		this.initialScale = this.transform.localScale;
	}
	
	internal void StartAnimate()
	{
		this.CancelInvoke("Animate");
		// Stopping first keeps two loops from fighting over the scale; stopping by name works only
		// because the coroutine is started by name as well.
		this.StopCoroutine("AnimateCoroutine");
		this.StartCoroutine("AnimateCoroutine");
	}

	public IEnumerator AnimateCoroutine()
	{
		while (true)
		{
			Vector3 newScale = initialScale * 1.1f;
			Vector3 oldScale = initialScale / 1.1f;
			
			{
				Timer t = new Timer(0.8f);

				while (!t.IsEnded())
				{
					// For a base scale of 1, the scale rises from about 0.909 to 1.1 as the
					// percentage goes from 0 to 1.
					this.transform.localScale = Vector3.Lerp(oldScale, newScale, t.GetCompletePercent());
					yield return null;
				}
			}

			{
				Timer t = new Timer(0.8f);

				while (!t.IsEnded())
				{
					this.transform.localScale = Vector3.Lerp(newScale, oldScale, t.GetCompletePercent());
					yield return null;
				}
			}

			yield return null;
		}
	}

	internal void StopAnimating()
	{
		// Unity's overloaded equality makes this false for a destroyed component, so a late call
		// does nothing.
		if (this != null)
		{
			this.CancelInvoke("Animate");
			this.StopCoroutine("AnimateCoroutine");
			this.transform.localScale = initialScale;
		}
	}
}
