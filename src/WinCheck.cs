/*
 * Level goals as components. Each subclass reports whether its goal is set, reached or lost, and
 * Sync shows the goal's widget only when set and refreshes its label. CardsInRowWinCheck compares
 * the run of consecutive cards against the level's target. CoinsLeftCheck needs the board cleared
 * with enough coins, and it fails early when current coins plus the estimated value of the level's
 * cards cannot reach the target.
 */
using Leaf;
using UnityEngine;

/// <summary>
/// A goal of the level: shown only when the level sets it; it decides win and, by default, loss
/// when no move is left.
/// </summary>
public abstract class WinCheck : MonoBehaviour
{
	/// <summary>
	/// Makes the goal sound play only once per instance.
	/// </summary>
	private bool completed;

	public abstract bool IsSet();

	public abstract bool IsWinningState();

	public abstract void SetValues(int v);

	public virtual LostCondition IsLosingState()
	{
		// Default loss: the deck is empty and no board card can be activated.
		if (The.gameLogic.leftCards == 0 && !The.gameLogic.boardCards.Exists(c => c.CanBeActivated()))
		{
			return LostCondition.NoMoves;
		}

		return LostCondition.None;
	}

	/// <summary>
	/// The first time the goal is reached its sound plays, unless suppressed.
	/// </summary>
	public virtual void Sync(bool suppressCompletion = false)
	{
		gameObject.SetActive(IsSet());
		if (!completed && IsWinningState())
		{
			completed = true;
			if (!suppressCompletion)
			{
				SoundUtils.PlaySound(SoundFxManager.instance.goalCompleted);
			}
		}
	}
}

public class CardsInRowWinCheck : WinCheck
{
	public UILabel Remaining;

    public override bool IsSet() {
        return The.level.NeedCardsInRow > 0;
    }

    public override bool IsWinningState() {
        return IsSet() && The.gameLogic.GetTopStrategy().maxCardsInRow >= The.level.NeedCardsInRow;

    }

    public override LostCondition IsLosingState() {
        if (IsWinningState()) {
            return LostCondition.None;
        } else if (The.gameLogic.boardCards.Count == 0 && The.gameLogic.GetTopStrategy().currentCardsInRow + The.gameLogic.leftCards < The.level.NeedCardsInRow) {
			return LostCondition.CardsInRow;
		}

        return base.IsLosingState();
    }

    public override void Sync(bool suppressCompletion = false) {
        // Shows the best run once the goal is won, otherwise the current run.
        int current = IsWinningState() ? The.gameLogic.GetTopStrategy().maxCardsInRow : The.gameLogic.GetTopStrategy().currentCardsInRow;
	    Remaining.text = string.Format("{0}/{1}", current, The.level.NeedCardsInRow);
	    base.Sync(suppressCompletion);
    }

	public override void SetValues(int v) {
		int current = 0;
		// Outside a running game, the label shows 0.
		if (GameLogicAbstract.GameInProgress()) {
			current = The.gameLogic.GetTopStrategy().currentCardsInRow;
		}
		Remaining.text = string.Format("{0}/{1}", current, v);
	}
}

public class CoinsLeftCheck : WinCheck
{
	public UILabel CoinsLeft;
	
    public override bool IsSet() {
        return The.level.NeedCoinsLeft > 0;
    }

    public override bool IsWinningState() {
        int coins = The.gameLogic.GetCoinsStrategy().GetCoins();
        return IsSet() && coins >= The.level.NeedCoinsLeft && The.gameLogic.boardCards.Count == 0;

    }

    public override LostCondition IsLosingState() {
		int coinsEstimate = 0;

		// The estimate sums all of the level's cards, not only those still in play.
		foreach (CardConfig cardConfig in The.level.cards) {
			coinsEstimate += The.gameLogic.GetCoinsStrategy().EstimateCardPrice(cardConfig);
		}

        int coins = The.gameLogic.GetCoinsStrategy().GetCoins();

        Debug.Log("--- --- " + coins + " " + coinsEstimate + " " + The.level.NeedCoinsLeft);

		if (coins + coinsEstimate < The.level.NeedCoinsLeft) {
			return LostCondition.CoinsLeft;
		}

        return base.IsLosingState();
    }

    public override void Sync(bool suppressCompletion = false) {
        CoinsLeft.text = string.Format("{0}", The.level.NeedCoinsLeft);
        base.Sync(suppressCompletion);
    }

    public override void SetValues(int v) {
        
    }
}
