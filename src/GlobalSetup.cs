/// <summary>
/// Holds one shared flag, alphaAnimations, which starts as true.
/// </summary>
public static class GlobalSetup
{
	public static bool alphaAnimations = true;
}
