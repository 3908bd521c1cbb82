public static class Utils
{
	/// <summary>
	/// An index outside the array gives the default, or the nearest element when clamp is set.
	/// </summary>
	public static T GetArrayElement<T>(T[] array, int index, bool clamp)
	{
		if (clamp)
		{
			index = UnityEngine.Mathf.Clamp(index, 0, array.Length - 1);
		}

		return index >= 0 && index < array.Length ? array[index] : default(T);
	}
}
