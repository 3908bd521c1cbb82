using System;
using UnityEngine;

/// <summary>
/// Raises onScreenSizeChanged in the frame after the window changes size.
/// </summary>
public class ScreenSizeListener : MonoBehaviour
{
	public event Action onScreenSizeChanged;
	private int width;
	private int height;

	void Awake()
	{
		GuiBase.screenManager = this;
		width = Screen.width;
		height = Screen.height;
	}

	void Update()
	{
		if (width != Screen.width || height != Screen.height)
		{
			width = Screen.width;
			height = Screen.height;
			if (onScreenSizeChanged != null)
			{
				onScreenSizeChanged();
			}
		}
	}

	public static bool IsWide()
	{
		return Screen.width > Screen.height;
	}
}
