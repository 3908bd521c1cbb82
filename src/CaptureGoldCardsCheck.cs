/*
 * Win condition for collecting every gold card: it applies only when the level has gold cards, it
 * is won when none remain, and Remaining shows the count.
 */
using UnityEngine;
using Util;

public class CaptureGoldCardsCheck : WinCheck
{
	public UILabel Remaining;

	public override bool IsSet()
	{
		return The.gameLogic.totalGoldCards > 0;
	}

	public override bool IsWinningState()
	{
		// Returns false with a log entry, rather than throwing, when no game logic exists.
		if (The.gameLogic == null)
		{
			Debug.Log("CaptureGoldCardsCheck.IsWinningState: no gameLogic");
			return false;
		}

		return IsSet() && The.gameLogic.leftGoldCards == 0;
	}

	public void SetIndex(int i)
	{
		Sync();
	}

	public override void Sync(bool suppressCompletion = false)
	{
		Remaining.text = The.gameLogic.leftGoldCards + "";

		base.Sync(suppressCompletion);
	}

	public override void SetValues(int v)
	{
		Remaining.text = v+"";
	}
}
