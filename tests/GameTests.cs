/*
 * Each test builds a level from a JSON string made by Start and Card, and lets Program.Settle run
 * the engine until the deal is done. It then taps cards through Tap or UseTool, which settle
 * again, so each assertion sees a finished move. The tests check the board, the top card, labels
 * and the console text captured in output. Start has to run before any helper that reads game or
 * cards. The tests share static state (the console writer, Screen's size, ScorePanel.instance), so
 * parallel runs are turned off.
 */
using System;
using System.IO;
using Leaf;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays small levels through the example's scene, tapping cards as a player does.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test reads only its own console lines,
	/// such as "Level won".
	/// </summary>
	readonly StringWriter output = new StringWriter();
	GameLogic game;
	/// <summary>
	/// Board cards in GetComponentsInChildren order; the tests index them in the order the cards
	/// were passed to Start.
	/// </summary>
	NormalCard[] cards;

	/// <summary>
	/// goals has to be empty or end with a comma. For example, Start("Six Two", "", Card("Five", 0,
	/// 0)) gives {"deck": ["Six", "Two"], "cards": [{...Five...}]} after the quotes are swapped, so
	/// no value may hold an apostrophe.
	/// </summary>
	void Start(string deck, string goals, params string[] cards)
	{
		Console.SetOut(output);
		string json = "{" + goals + " 'deck': ['" + string.Join("', '", deck.Split(' ')) + "'], 'cards': [" + string.Join(", ", cards) + "]}";
		game = Scene.Build(json.Replace('\'', '"'));
		Program.Settle(game);
		this.cards = game.board.GetComponentsInChildren<NormalCard>();
	}

	/// <summary>
	/// Card("Five", 0, 0) gives {'value': 'Five', 'visible': true, 'position': {'x': 0, 'y': 0}}.
	/// extra may repeat 'visible', and the first test expects the later value to be the one used.
	/// </summary>
	static string Card(string value, int x, int y, string extra = "")
	{
		return "{'value': '" + value + "', 'visible': true, 'position': {'x': " + x + ", 'y': " + y + "}" + (extra == "" ? "" : ", " + extra) + "}";
	}

	/// <summary>
	/// Calls OnMouseDown directly, in place of a click, and then settles;
	/// TheScoreFliesToTheScorePanel skips the settle to catch the move halfway.
	/// </summary>
	void Tap(CardObject card)
	{
		card.OnMouseDown();
		Program.Settle(game);
	}

	/// <summary>
	/// Forces the removal state and then taps, so the tap goes to the removal tool and not to a
	/// normal move.
	/// </summary>
	void UseTool(int i)
	{
		game.GotoGamePlayState(GamePlayState.SelectCardForRemoval);
		Tap(cards[i]);
	}

	string Draw(int i)
	{
		return Program.Draw(cards[i]);
	}

	[Fact]
	public void StartDealsTheBoardAndTheDeck()
	{
		Start("Six Two Three", "", Card("Four", 0, 1, "'visible': false, 'gold': true"), Card("Five", 0, 0));

		// The deck's first card, Six, becomes the top card, so 2 of the 3 are left and one gold
		// card remains to capture.
		Assert.Equal(2, game.boardCards.Count);
		Assert.Equal("back, gray", Draw(0));
		Assert.Equal("Five", Draw(1));
		Assert.Equal("Six", Program.Draw(game.top));
		Assert.Equal(2, game.leftCards);
		Assert.True(game.deckCards[0].isNextCard);
		Assert.Equal("1", ((CaptureGoldCardsCheck) game.winChecks[0]).Remaining.text);
		Assert.False(game.winChecks[1].gameObject.activeSelf);
	}

	[Fact]
	public void AFreeCardOneAwayIsTakenOntoTheTop()
	{
		Start("Six Two", "", Card("Four", 0, 1, "'visible': false"), Card("Five", 0, 0), Card("Nine", 3, 0));
		// Nine is three away from Six and Four is face down, so neither tap is expected to take a
		// card.
		Tap(cards[2]);
		Tap(cards[0]);
		Assert.Equal(3, game.boardCards.Count);

		Tap(cards[1]);
		Assert.Same(cards[1], game.top);
		Assert.Equal("50", ScorePanel.instance.label.text);
		Assert.Equal("Four", Draw(0));

		// Four is one away from Five, so the run grows to 2 and the score goes from 50 to 150.
		Tap(cards[0]);
		Assert.Equal(2, game.currentCardsInRow);
		Assert.Equal("150", ScorePanel.instance.label.text);
	}

	[Fact]
	public void TheDeckGivesANewTopCard()
	{
		Start("Five Nine", "", Card("Ace", 0, 0, "'rotate': 1"), Card("Two", 3, 0, "'leafs': 2"), Card("Four", 6, 0));
		Tap(cards[2]);
		Assert.Equal("Two, leafs x1", Draw(1));

		// A deck tap is expected to end the run, put Two's leafs back to 2 and turn the Ace with
		// rotate 1 one value up, to Two.
		Tap(game.deckCards[0]);
		Assert.Equal("Nine", Program.Draw(game.top));
		Assert.Equal(0, game.currentCardsInRow);
		Assert.Equal("Two, leafs x2", Draw(1));
		Assert.Equal("Two, rotate+1", Draw(0));
	}

	[Fact]
	public void TappingAMummyDealsANewCard()
	{
		Start("Five Two", "", Card("Six", 0, 0, "'mummy': true"));
		CardObject top = game.top;
		Tap(cards[0]);

		Assert.Equal("Six", Draw(0));
		Assert.Contains(cards[0], game.boardCards);
		Assert.NotSame(top, game.top);
		Assert.Single(game.deckCards);
	}

	[Fact]
	public void TheRemovalToolStripsObstacles()
	{
		Start("Five Six", "", Card("Nine", 0, 0, "'locks': 'Red'"), Card("Two", 3, 0, "'key': 'Red'"), Card("Two", 6, 0, "'green': true"),
			Card("Jack", 9, 0, "'lians': true, 'leafs': 2, 'mummy': true"), Card("King", 12, 0));
		// The tool clears Nine's Red lock, and Two's Red key goes with it.
		UseTool(0);
		Assert.Equal("Nine", Draw(0));
		Assert.Equal("Two", Draw(1));
		Assert.Equal(GamePlayState.Normal, game.state);

		UseTool(3);
		Assert.Equal("Jack", Draw(3));
		Assert.Equal("Two", Draw(2));

		UseTool(4);
		Assert.Same(cards[4], game.top);
	}

	[Fact]
	public void KeysGreensAndBoardPlaysOpenCards()
	{
		Start("Five", "", Card("Four", 0, 0, "'key': 'Red'"), Card("Nine", 3, 0, "'locks': 'Red'"), Card("Eight", 6, 0, "'locks': 'Blue'"),
			Card("Three", 9, 0, "'green': true"), Card("Ten", 12, 0, "'lians': true"), Card("King", 15, 0, "'leafs': 2"));
		// Four with the Red key and then the green Three are taken; the Blue lock is expected to
		// stay while Ten's lians and King's two leafs go.
		Tap(cards[0]);
		Tap(cards[3]);

		Assert.Equal("Nine", Draw(1));
		Assert.Equal("Eight, lock Blue", Draw(2));
		Assert.Equal("Ten", Draw(4));
		Assert.Equal("King, leafs x0", Draw(5));
	}

	[Fact]
	public void TheLastGoldCardWaitsForTheBlueOnes()
	{
		Start("Six", "", Card("Five", 0, 0, "'gold': true"), Card("Joker", 3, 0, "'gold': true"), Card("Four", 6, 0, "'blue': true"));
		Tap(cards[0]);
		// The gold Joker stays on the board while the blue Four is still there, and only after the
		// Four is taken can the Joker be taken.
		Tap(cards[1]);
		Assert.Contains(cards[1], game.boardCards);

		Tap(cards[2]);
		Tap(cards[1]);
		Assert.Contains("Level won", output.ToString());
		Assert.False(GameLogicAbstract.GameInProgress());
	}

	[Theory]
	[InlineData("'NeedCardsInRow': 3,", true, "CardsInRow")]
	[InlineData("'NeedCoinsLeft': 1000,", true, "CoinsLeft")]
	[InlineData("'NeedCardsInRow': 1,", false, "NoMoves")]
	public void TheLevelIsLostWhenAGoalCanNoLongerBeReached(string goals, bool takeCard, string condition)
	{
		Start("Six Two", goals, Card("Five", 0, 0));
		// Taking Five, the only card, can't give a run of 3 or the coins needed. A deck tap makes
		// Two the top card, three away from Five, with the deck empty, so the result is NoMoves.
		Tap(takeCard ? cards[0] : game.deckCards[0]);

		Assert.Contains("Level lost: " + condition, output.ToString());
		Assert.False(GameLogicAbstract.GameInProgress());
	}

	[Fact]
	public void TheScoreFliesToTheScorePanel()
	{
		Start("Six", "", Card("Five", 0, 0));
		// There is no settle here, so the score text can be read while it is still in flight.
		cards[0].OnMouseDown();
		ScoreText text = ScorePanel.instance.GetComponentInChildren<ScoreText>();
		Assert.Equal("+50", text.textNgui.text);

		Program.Settle(game);
		Assert.False(text.gameObject.activeSelf);
		Assert.True(Vector3.Distance(ScorePanel.instance.transform.position, text.transform.position) < 0.01f);
		// The text ends inactive, and the stub's GetComponentsInChildren skips inactive objects,
		// so nothing is found.
		Assert.Empty(ScorePanel.instance.GetComponentsInChildren<ScoreText>());
	}

	[Fact]
	public void TheBoardFitsTheScreen()
	{
		Start("Six", "", Card("Two", 0, 0), Card("Two", 4, 0));
		// A layout 4 wide on a view 10 * 720 / 1280 wide, less a margin of 1.
		Assert.Equal(4f / 4.625f, 1f / game.board.transform.localScale.x, 4);

		game.board.Mode = BoardScaler.FittingType.Percentage;
		game.board.Resize(true);
		// In Percentage mode the 5.625-wide view is used at 99 percent instead of less the margin.
		Assert.Equal(4f / (5.625f * 0.99f), 1f / game.board.transform.localScale.x, 4);

		Screen.SetResolution(1280, 720, false);
		Program.Settle(game);
		Assert.Equal(4f / (5.625f * 0.99f), 1f / game.board.transform.localScale.x, 4);

		Screen.SetResolution(720, 1000, false);
		Program.Settle(game);
		Assert.Equal(1.6f, game.board.transform.localScale.x, 4);
		Assert.Equal(1.6f, game.board.GetFittingScale(), 4);
	}

	[Fact]
	public void AHintPulsesAndAHighlightDrawsAbove()
	{
		Start("Six", "", Card("Two", 0, 0), Card("Two", 3, 0));
		cards[0].SetHint();
		Engine.Step(0.1f);
		Assert.NotEqual(1f, cards[0].transform.localScale.x);
		cards[0].ClearHint();
		Engine.Step(0.1f);
		Assert.Equal(1f, cards[0].transform.localScale.x);

		cards[0].SetHighlight();
		int order = cards[0].GetComponent<SpriteRenderer>().sortingOrder;
		Assert.True(order > cards[1].GetComponent<SpriteRenderer>().sortingOrder);
		Assert.True(order > game.top.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void TheStashedCardGoesBackOnTop()
	{
		Start("Six", "", Card("Nine", 0, 0));
		game.stash.current = cards[0];
		Tap(cards[0]);

		Assert.Same(cards[0], game.top);
		Assert.Null(game.stash.current);
	}

	[Fact]
	public void AceAndTwoAreNeighbours()
	{
		GameLogic logic = new GameLogic();
		Assert.Equal(1, logic.GetValueDiff(ValueKind.Ace, ValueKind.Two));
		Assert.Equal(1, logic.GetValueDiff(ValueKind.Two, ValueKind.Ace));
		// No wrap-around: Two to Eight is 6.
		Assert.Equal(6, logic.GetValueDiff(ValueKind.Two, ValueKind.Eight));
	}

	[Fact]
	public void ScoresGrowWithTheRunAndTheCard()
	{
		// 50 also matches the first plain card taken in AFreeCardOneAwayIsTakenOntoTheTop.
		Assert.Equal(50, ScoresConfig.GetScores(0, new CardConfig()));
		Assert.Equal(1550, ScoresConfig.GetScores(3, new CardConfig { gold = true, locks = LockColor.Red }));
		Assert.Equal(900, ScoresConfig.GetScores(2, new CardConfig { blue = true, rotate = 1 }));
	}

	[Fact]
	public void AMoveCutShortKeepsTheInputLockBalanced()
	{
		Start("Six", "", Card("Five", 0, 0));
		// Starts a one-second flight, then moves the card before the flight ends. The 60 steps of
		// 1/30 s cover two seconds, so both moves finish and the lock count should be back at 0.
		cards[0].FlyFromdeckToBoard(1f);
		game.MoveToTop(cards[0]);
		for (int frame = 0; frame < 60; frame++)
		{
			Engine.Step(1f / 30f);
		}

		Assert.Same(cards[0], game.top);
		Assert.Equal(0, game.moveProcessCount);
		Assert.False(game.IsInputLocked());
	}
}
