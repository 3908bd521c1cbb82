/*
 * Flies a card's transform to a target position, and optionally a target rotation, in a coroutine.
 * The card swells mid-flight and its shadow shifts to suggest lift. OnBegin and OnEnd bracket each
 * move: they count it in the game logic's moveProcessCount and lock input when asked. A new MoveTo
 * stops an unfinished move and closes it first, so the count and the lock stay balanced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Util;

public class CardMover : MonoBehaviour
{
	private CardObject card;
	private bool isMoving;

	private bool blockInput;

	public Coroutine MoveTo(CardObject card, Vector3 to, Vector3? rotateTo = null, float delay = 0, bool blockInput = true, bool sound = false, bool localPosition = true)
	{
		if (isMoving)
		{
			// OnEnd runs before blockInput is overwritten, so the stopped move releases its lock
			// by its own setting.
			StopAllCoroutines();
			OnEnd();
		}

		this.card = card;
		this.blockInput = blockInput;
		return StartCoroutine(MoveToCoroutine(card, to, rotateTo, delay, blockInput, sound, localPosition));
	}

	private IEnumerator MoveToCoroutine(CardObject card, Vector3 to, Vector3? rotateToVector, float delay, bool blockInput, bool sound, bool localPosition)
	{
		OnBegin();

		Vector3 from = localPosition ? transform.localPosition : transform.position;

		var rotateFrom = transform.rotation;
		// Without a target rotation this is identity, but it is applied only when rotateToVector
		// was given.
		var rotateTo = rotateToVector != null ? Quaternion.Euler((Vector3)rotateToVector) : Quaternion.identity;

		yield return new WaitForSeconds(delay);

		if (sound)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.moveFromDeckToTop);
		}

		card.GetShadow().SetActive(true);

		// The duration is distance divided by 20, measured after the delay and ignoring Z; for
		// example, a 10-unit trip gets a Timer of 0.5.
		var distance = Vector2.Distance(to, localPosition ? gameObject.transform.localPosition : gameObject.transform.position);

		Timer t = new Timer(distance / 20);
		while (!t.IsEnded())
		{
			var p = t.GetCompletePercent();
			
			if (localPosition)
			{
				transform.localPosition = Vector3.Lerp(from, to, p);
			}
			else
			{
				transform.position = Vector3.Lerp(from, to, p);
			}

			if (rotateToVector != null)
			{
				transform.rotation = Quaternion.Lerp(rotateFrom, rotateTo, p);
			}

			// The scale follows a parabola in p: 1 at p = 0, 1.25 at p = 0.5 and 1 again at p = 1.
			float scale =  - Mathf.Pow(p - 0.5f, 2f) + 1.25f;
			transform.localScale = Vector3.one * scale;

			var offset = scale - 1f;
			// The shadow offset grows with the extra scale, reaching -0.25 on both axes at the
			// midpoint.
			card.GetShadow().transform.localPosition = new Vector3(-offset, -offset);

			yield return null;
		}

		// The final pose and unit scale are set directly, so the card does not keep the last
		// interpolated step.
		if (localPosition)
		{
			transform.localPosition = to;
		}
		else
		{
			transform.position = to;
		}

		if (rotateToVector != null)
		{
			transform.rotation = rotateTo;
		}

		transform.localScale = Vector3.one;
		card.GetShadow().SetActive(false);

		if (GamePrefabs.instance.cardDropEffect != null)
		{
			Instantiate(GamePrefabs.instance.cardDropEffect, transform.position, Quaternion.identity);
		}
		
		OnEnd();
	}

	private void OnBegin()
	{
		The.gameLogic.moveProcessCount++;
		if (blockInput)
		{
			The.gameLogic.Lock();
		}
		isMoving = true;
	}

	private void OnEnd()
	{
		isMoving = false;
		if (blockInput)
		{
			The.gameLogic.Unlock();
		}

		The.gameLogic.moveProcessCount--;
	}
}
