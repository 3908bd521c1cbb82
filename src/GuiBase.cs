/// <summary>
/// Holds the ScreenSizeListener, which registers itself in its Awake.
/// </summary>
public class GuiBase
{
	public static ScreenSizeListener screenManager;
}
