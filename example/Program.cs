/*
 * Runs a level in the console. Main builds the scene from the level JSON file named on the command
 * line, steps frames until play settles, and prints the board. Each later input line becomes one
 * of four actions: a tap on a board card, a tap on the first deck card, entering the removal tool
 * state, or a new window size. An accepted command is followed by the same settle and print. A
 * rejected one prints a hint and waits for the next line.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays a level from the console: the host hands the player's commands to the cards, runs the
/// frames, and prints what the screen shows.
/// </summary>
public static class Program
{
	const string Help = "commands: tap N, deck, tool, screen W H, quit";

	public static void Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.WriteLine("usage: dotnet run --project example -- levels/level1.json");
			return;
		}

		GameLogic gameLogic = Scene.Build(File.ReadAllText(args[0]));
		Settle(gameLogic);
		// The card array is taken once, after the first settle, so tap numbers stay fixed for the
		// whole session. Print lists only cards still in boardCards, so the number of a taken card
		// is skipped, not reused.
		NormalCard[] cards = gameLogic.board.GetComponentsInChildren<NormalCard>();
		Print(gameLogic, cards);
		Console.WriteLine(Help);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int n, width, height;
			// A blank line gives the empty command, which falls through to the unknown-command
			// message.
			string command = words.Length > 0 ? words[0] : "";
			if (command == "quit")
			{
				return;
			}
			else if (command == "tap" && words.Length == 2 && int.TryParse(words[1], out n) && n >= 1 && n <= cards.Length)
			{
				cards[n - 1].OnMouseDown();
			}
			else if (command == "deck" && words.Length == 1 && gameLogic.deckCards.Count > 0)
			{
				gameLogic.deckCards[0].OnMouseDown();
			}
			else if (command == "tool" && words.Length == 1)
			{
				gameLogic.GotoGamePlayState(GamePlayState.SelectCardForRemoval);
			}
			else if (command == "screen" && words.Length == 3 && int.TryParse(words[1], out width) && int.TryParse(words[2], out height) && width > 0 && height > 0)
			{
				Screen.SetResolution(width, height, false);
			}
			else
			{
				// Rejected input goes on to the next line without stepping frames or printing the
				// board again.
				Console.WriteLine(command == "deck" ? "The deck is empty." : command == "tap" ? "No such card: give a number from 1 to " + cards.Length + "." : "Unknown command. " + Help);
				continue;
			}

			Settle(gameLogic);
			Print(gameLogic, cards);
		}
	}

	/// <summary>
	/// Steps frames until no card moves and the floating score has flown.
	/// </summary>
	internal static void Settle(GameLogic gameLogic)
	{
		// Runs at least 60 frames, two seconds at 1/30 s each, then keeps going while
		// moveProcessCount is above zero. A move still running at frame 60 therefore extends the
		// loop.
		for (int frame = 0; frame < 60 || gameLogic.moveProcessCount > 0; frame++)
		{
			Engine.Step(1f / 30f);
		}
	}

	static void Print(GameLogic gameLogic, NormalCard[] cards)
	{
		Console.WriteLine("Board, scaled " + gameLogic.board.transform.localScale.x.ToString("0.###") + ":");
		for (int i = 0; i < cards.Length; i++)
		{
			if (gameLogic.boardCards.Contains(cards[i]))
			{
				Console.WriteLine("  " + (i + 1) + ": " + Draw(cards[i]));
			}
		}

		Console.WriteLine("Top: " + Draw(gameLogic.top));
		Console.WriteLine("Deck: " + gameLogic.deckCards.Count + " cards");
		Console.WriteLine("Score: " + ScorePanel.instance.label.text + "  Coins: " + gameLogic.GetCoins());
		foreach (WinCheck check in gameLogic.winChecks.Where(c => c.gameObject.activeSelf))
		{
			Console.WriteLine(check.name + ": " + check.GetComponentInChildren<UILabel>().text);
		}

		if (gameLogic.state == GamePlayState.SelectCardForRemoval)
		{
			Console.WriteLine("Removal tool: tap a card.");
		}
	}

	/// <summary>
	/// A card as drawn: its face or back, gray when its renderer is, and the parts on it.
	/// </summary>
	internal static string Draw(CardObject card)
	{
		SpriteRenderer face = card.GetComponent<SpriteRenderer>();
		// A card lying face down carries a child named "back", so its face sprite is not shown.
		bool back = card.transform.Find("back") != null;
		StringBuilder text = new StringBuilder(back ? "back" : face.sprite.name);
		if (face.color.Equals(Color.gray))
		{
			text.Append(", gray");
		}

		// Skip(1) leaves out the card's own transform, which comes first. The back and highlight
		// children are not obstacles.
		foreach (Transform part in card.GetComponentsInChildren<Transform>().Skip(1).Where(p => p.name != "back" && p.name != "highlight"))
		{
			Animator animator = part.GetComponent<Animator>();
			int count = animator.GetInteger("count");
			// A count is shown only when it is positive, except for leafs, which always shows it,
			// even as " x0".
			text.Append(", " + part.name + (count > 0 || part.name == "leafs" ? " x" + count : ""));
		}

		return text.ToString();
	}
}
