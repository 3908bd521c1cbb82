/*
 * Handles a tap on a board card, and the game logic's state decides what the tap does. In the
 * normal state, tapping a mummy card only unlocks it, and the turn then advances with a new deck
 * card. Other cards go through RemoveCardFromBoard, which uncovers the cards beneath, pays coins,
 * plays a sound chosen by card kind, moves the card to the top and ends the move. CanBeActivated
 * decides which cards accept a tap in each state.
 */
using UnityEngine;

public class BoardCard : CardObject
{
	public override void Activate()
	{
		if (The.gameLogic.state == GamePlayState.Normal)
		{
			if (config.mummy)
			{
				UnlockMummy();
				The.gameLogic.OnUseCardFromBoardForAllCards();
				activated = false;
				The.gameLogic.CreateDeckCard();
				The.gameLogic.AfterMove();
				return;
			}

			RemoveCardFromBoard();
		}
		else if (The.gameLogic.state == GamePlayState.SelectCardForRemoval)
		{
			// In removal selection, a card with obstacles loses every obstacle it carries but
			// stays on the board, while a plain card is taken as in a normal move; either way the
			// state then returns to Normal.
			if (config.mummy || config.lians || config.locks != LockColor.None || config.leafs > 0)
			{
				if (config.mummy)
				{
					UnlockMummy();
					activated = false;
				}

				if (config.lians)
				{
					// The colour is saved first so the game logic is still told the right colour
					// after the lians are removed.
					var liansColor = config.liansColor;
					RemoveLiansRaw();
					The.gameLogic.OnLiansCollected(liansColor);
				}

				if (config.locks != LockColor.None)
				{
					var lockColor = config.locks;
					UnlockLockRaw();
					The.gameLogic.OnLockedCollected(lockColor);
				}

				if (config.leafs > 0)
				{
					RemoveLeafs();
				}

				The.gameLogic.OnUseCardFromBoardForAllCards();
				The.gameLogic.AfterMove();
			}
			else
			{
				RemoveCardFromBoard();
			}

			The.gameLogic.GotoGamePlayState(GamePlayState.Normal);
		}
	}

	void RemoveCardFromBoard()
	{
		base.Activate();

		// Each card this one covered drops it from its covers; a card whose covers list becomes
		// empty can then pass CanBeActivated.
		foreach (var c in victims)
		{
			c.RemoveCover(this);
		}

		UseCard();

		EarnIngameCoinsByCollectingCards();
		
		if (config.gold)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.goldCardTaken);
		}
		else if (config.blue)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.blueCardTaken);
		}
		else if (config.green)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.greenCardTaken);
		}
		else if (config.key != LockColor.None)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.keyCardTaken);
		}
		else
		{
			SoundUtils.PlaySound(SoundFxManager.instance.takeCard);
		}

		if (this == The.gameLogic.additionalJoker)
		{
			The.gameLogic.additionalJoker = null;
		}

		The.gameLogic.GetTopStrategy().MoveToTop(this);
		The.gameLogic.AfterMove();
	}

	protected void EarnIngameCoinsByCollectingCards()
	{
		int price = The.gameLogic.GetCoinsStrategy().EstimateCardPrice(config);
		The.gameLogic.GetCoinsStrategy().EarnCoins(price);
	}

	public override bool CanBeActivated()
	{
		if (The.gameLogic.state == GamePlayState.SelectCardForRemoval)
		{
			return !isNextCard && config.visible && covers.Count == 0;
		}

		// A gold card is refused while it is the last gold card and blue cards remain: with
		// leftGoldCards 1 and leftBlueCards 2 it is blocked, and with leftBlueCards 0 it is
		// allowed. The next card, and cards that are locked, leafed, lianed, hidden or covered,
		// are never accepted here.
		return !isNextCard && (!config.gold || The.gameLogic.leftGoldCards > 1 ||
		                       The.gameLogic.leftBlueCards == 0) &&
		       (config.locks == LockColor.None && config.leafs == 0 && !config.lians && config.visible) &&
		       covers.Count == 0;
	}
}
