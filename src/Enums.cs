/*
 * Card values are numbered by rank, Two = 2 through Ace = 14 and Joker = 15. Sprite indexing
 * subtracts Two. LockColor keeps None at 0, so colours from 1 index key counts directly.
 */
namespace Leaf
{
	public enum ValueKind
	{
		Two = 2,
		Three,
		Four,
		Five,
		Six,
		Seven,
		Eight,
		Nine,
		Ten,
		Jack,
		Queen,
		King,
		Ace,
		Joker
	}

	public enum LostCondition
	{
		None,
		CardsInRow,
		CoinsLeft,
		NoMoves
	}
}

public enum LockColor
{
	None = 0,
	Red,
	Green,
	Blue,
	Yellow,
	Purple,
	Orange
}

public enum GamePlayState
{
	Normal,
	SelectCardForRemoval
}

public enum Scenes
{
	Game,
	Editor
}

public enum ColorKind
{
	None
}
