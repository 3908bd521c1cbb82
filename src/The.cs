/// <summary>
/// Shortcuts to the game's singletons.
/// </summary>
public static class The
{
	public static GameLogic gameLogic;
	public static Level level;
	public static ScenesLogic scenesLogic = new ScenesLogic();
}
