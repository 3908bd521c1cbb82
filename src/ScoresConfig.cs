/*
 * Score constants, with GetScores pricing a played card by its run length and features.
 */
using UnityEngine;

public class ScoresConfig
{
	public static int LeftBoardCard = 300;
	public static int LeftDeckCard = 300;
	public static int LeftDeckJokerCard = 1000;
	public static int CoinsModifier = 10;

	/// <summary>
	/// Example: third card in a row, gold, with a lock: 300 + 1000 + 250 = 1550.
	/// </summary>
	public static int GetScores(int cardInARow, CardConfig card) {
		int scores;
		if (cardInARow == 0) {
			scores = 50;
		} else {
			scores = cardInARow * 100;
		}
		if (card.gold) {
			scores += 1000;
		}
		if (card.blue) {
			scores += 500;
		}
		if (card.rotate != 0) {
			scores += 200;
		}
		if (card.locks != LockColor.None) {
			scores += 250;
		}
		return scores;
	}
}
