using System.Collections.Generic;
using Leaf;
using UnityEngine;

/// <summary>
/// Runs a level: deals the board and the deck, keeps the top card, the run, the score and the
/// coins, counts what is collected, and decides when the level is won or lost.
/// </summary>
public class GameLogic : GameLogicAbstract
{
	public Transform Hand;
	public Transform Top;
	public BoardScaler board;
	public WinCheck[] winChecks;
	public GameObject fade;
	public float liansDestroyDelay = 0.5f;
	public int totalCards;

	internal GamePlayState state = GamePlayState.Normal;
	internal List<CardObject> boardCards = new List<CardObject>();
	internal List<CardObject> deckCards = new List<CardObject>();
	internal StashStrategy stash = new StashStrategy();
	internal CardObject additionalJoker;
	internal CardObject top;
	internal int leftCards;
	internal int totalGoldCards;
	internal int leftGoldCards;
	internal int totalBlueCards;
	internal int leftBlueCards;
	internal int[] leftGreenCards = new int[CardObject.MaxLiansColors];
	internal int currentCardsInRow;
	internal int maxCardsInRow;
	internal int moveProcessCount;
	private int[] keys = new int[CardObject.KeyColorCount + 1];
	private int score;
	private int coins;
	private int lockCount;

	void Awake()
	{
		The.gameLogic = this;
	}

	/// <summary>
	/// Counts the level's goals before any card is made, since cards read the counts as they paint.
	/// </summary>
	void Start()
	{
		foreach (CardConfig config in The.level.cards)
		{
			totalGoldCards += config.gold ? 1 : 0;
			totalBlueCards += config.blue ? 1 : 0;
			leftGreenCards[config.liansColor] += config.green ? 1 : 0;
		}

		leftGoldCards = totalGoldCards;
		leftBlueCards = totalBlueCards;

		foreach (CardConfig config in The.level.cards)
		{
			CardObject card = NGUITools.AddChild(board.gameObject, GamePrefabs.instance.card).AddComponent<NormalCard>();
			card.ManualStart(config);
			boardCards.Add(card);
		}

		totalCards = boardCards.Count;
		// Fitted while the cards are in their slots, before they fly in from the hand.
		board.Resize(true);
		for (int i = 0; i < boardCards.Count; i++)
		{
			boardCards[i].FlyFromdeckToBoard(i * 0.05f);
		}

		for (int i = 0; i < The.level.deck.Length; i++)
		{
			deckCards.Add(AddDeckCard(The.level.deck[i], false, i));
		}

		DealFromDeck();

		foreach (WinCheck check in winChecks)
		{
			check.Sync(true);
		}
	}

	CardObject AddDeckCard(ValueKind value, bool visible, int offset)
	{
		CardObject card = NGUITools.AddChild(Hand.gameObject, GamePrefabs.instance.card).AddComponent<DeckCard>();
		card.offset = offset;
		// Earlier cards of the pile lie above later ones.
		card.ManualStart(new CardConfig { value = value, visible = visible, position = new Vector3(0f, 0f, -offset) });
		return card;
	}

	void DealFromDeck()
	{
		CardObject card = deckCards[0];
		deckCards.RemoveAt(0);
		leftCards = deckCards.Count;
		card.isNextCard = false;
		card.Show();
		MoveToTop(card);
		if (deckCards.Count > 0)
		{
			deckCards[0].isNextCard = true;
		}
	}

	public static bool IsInputEnabled()
	{
		return GameInProgress();
	}

	public GameLogic GetTopStrategy()
	{
		return this;
	}

	public GameLogic GetCoinsStrategy()
	{
		return this;
	}

	public StashStrategy GetStashStrategy()
	{
		return stash;
	}

	/// <summary>
	/// The card goes above the old top and flies to the Top transform, keeping its depth.
	/// </summary>
	public void MoveToTop(CardObject card)
	{
		if (top != null)
		{
			card.LowerZ(top);
		}

		top = card;
		boardCards.Remove(card);
		card.MoveTo(new Vector3(Top.position.x, Top.position.y, card.transform.position.z), null, 0, true, card is DeckCard, false);
	}

	/// <summary>
	/// Draws the next deck card onto the top; the run starts again.
	/// </summary>
	public void ActivateDeck()
	{
		DealFromDeck();
		currentCardsInRow = 0;
		foreach (CardObject card in boardCards)
		{
			card.OnUseCardFromDeck();
		}

		AfterMove();
	}

	/// <summary>
	/// A mummy's turn deals a new card of a random value onto the top.
	/// </summary>
	public void CreateDeckCard()
	{
		MoveToTop(AddDeckCard((ValueKind) Random.Range((int) ValueKind.Two, (int) ValueKind.Ace + 1), true, 0));
	}

	public void OnCardUse()
	{
		currentCardsInRow++;
		if (currentCardsInRow > maxCardsInRow)
		{
			maxCardsInRow = currentCardsInRow;
		}

		OnUseCardFromBoardForAllCards();
	}

	public void OnUseCardFromBoardForAllCards()
	{
		foreach (CardObject card in boardCards)
		{
			card.OnUseCardFromBoard();
		}
	}

	public void OnGoldCardCollected(CardObject card)
	{
		leftGoldCards--;
	}

	public void OnBlueCardCollected(CardObject card)
	{
		leftBlueCards--;
	}

	public void OnGreenCardCollected(int liansColor)
	{
		leftGreenCards[liansColor]--;
		foreach (CardObject card in boardCards)
		{
			card.UnlockLians(liansColor, leftGreenCards[liansColor]);
		}
	}

	public void OnKeyCreated(LockColor color)
	{
		keys[(int) color]++;
	}

	/// <summary>
	/// The locks of a colour open when its last key is collected.
	/// </summary>
	public void OnKeyCollected(LockColor color)
	{
		keys[(int) color]--;
		if (keys[(int) color] == 0)
		{
			foreach (CardObject card in boardCards)
			{
				card.UnlockLock(color);
			}
		}
	}

	/// <summary>
	/// The removal tool took a lock: with no lock of that colour left, its keys go too.
	/// </summary>
	public void OnLockedCollected(LockColor color)
	{
		if (!boardCards.Exists(c => c.config.locks == color))
		{
			foreach (CardObject card in boardCards.FindAll(c => c.config.key == color))
			{
				card.RemoveKey();
			}
		}
	}

	/// <summary>
	/// The removal tool took lians: with no lians of that colour left, its green cards go too.
	/// </summary>
	public void OnLiansCollected(int liansColor)
	{
		if (!boardCards.Exists(c => c.config.lians && c.config.liansColor == liansColor))
		{
			foreach (CardObject card in boardCards.FindAll(c => c.config.green && c.config.liansColor == liansColor))
			{
				card.RemoveGreen();
			}
		}
	}

	/// <summary>
	/// Shows the new score and sends a floating score text from the source to the score panel.
	/// </summary>
	public void AddScore(int score, GameObject source, ColorKind color, CardConfig card)
	{
		this.score += score;
		ScorePanel.instance.label.text = this.score.ToString();

		ScoreText text = NGUITools.AddChild(ScorePanel.instance.gameObject, GamePrefabs.instance.scoreText).GetComponent<ScoreText>();
		text.transform.position = source.transform.position;
		text.textNgui.text = "+" + score;
		text.ResettAlpha();
		text.StartAnimation();
	}

	public int EstimateCardPrice(CardConfig card)
	{
		return ScoresConfig.GetScores(0, card) / ScoresConfig.CoinsModifier;
	}

	public void EarnCoins(int coins)
	{
		this.coins += coins;
	}

	public int GetCoins()
	{
		return coins;
	}

	/// <summary>
	/// Won when some goal is set and every set goal is reached; otherwise lost on the first set
	/// goal that can no longer be reached.
	/// </summary>
	public void AfterMove()
	{
		WinCheck[] goals = System.Array.FindAll(winChecks, check => check.IsSet());
		foreach (WinCheck check in winChecks)
		{
			check.Sync();
		}

		if (goals.Length > 0 && System.Array.TrueForAll(goals, check => check.IsWinningState()))
		{
			gameEnded = true;
			Debug.Log("Level won");
			return;
		}

		foreach (WinCheck check in goals)
		{
			LostCondition lost = check.IsLosingState();
			if (lost != LostCondition.None)
			{
				gameEnded = true;
				Debug.Log("Level lost: " + lost);
				return;
			}
		}
	}

	public void Lock()
	{
		lockCount++;
	}

	public void Unlock()
	{
		lockCount--;
	}

	public bool IsInputLocked()
	{
		return lockCount > 0;
	}

	public void GotoGamePlayState(GamePlayState state)
	{
		this.state = state;
	}

	/// <summary>
	/// Distance of two values on the circle of thirteen, so Ace and Two are neighbours.
	/// </summary>
	public int GetValueDiff(ValueKind a, ValueKind b)
	{
		int diff = ((int) a - (int) b + 13) % 13;
		return Mathf.Min(diff, 13 - diff);
	}

	public GameObject CreateHighlightPrefab(GameObject card)
	{
		return NGUITools.AddChild(card, GamePrefabs.instance.highlight);
	}
}
