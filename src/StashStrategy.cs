/// <summary>
/// Holds a card set aside from play; tapping it puts it back onto the top.
/// </summary>
public class StashStrategy
{
	internal CardObject current;

	public void Unstash()
	{
		The.gameLogic.GetTopStrategy().MoveToTop(current);
		current = null;
		The.gameLogic.AfterMove();
	}
}
