using System;
using Leaf;

[Serializable]
public class Level
{
	public int NeedCardsInRow;
	public int NeedCoinsLeft;
	public CardConfig[] cards;
	/// <summary>
	/// The deck's values in the order they are drawn; the first one starts on the top.
	/// </summary>
	public ValueKind[] deck;
}
