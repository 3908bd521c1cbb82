/*
 * Win condition for collecting every blue card: it applies only when the level has blue cards, it
 * is won when none are left, and its label shows how many remain.
 */
using UnityEngine;
using Util;

public class CaptureBlueCardsCheck : WinCheck
{
	public UILabel Remaining;
	
	public override bool IsSet()
	{
		return The.gameLogic.totalBlueCards > 0;
	}

	public override bool IsWinningState()
	{
		return IsSet() && The.gameLogic.leftBlueCards == 0;
	}

	public override void Sync(bool suppressCompletion = false)
	{
		Remaining.text = The.gameLogic.leftBlueCards + "";

		base.Sync(suppressCompletion);
	}
	
	public void SetIndex(int i)
	{
		Sync();
	}

	public override void SetValues(int v)
	{
		Remaining.text = v+"";
	}
}
