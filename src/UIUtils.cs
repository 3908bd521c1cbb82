using UnityEngine;

public static class UIUtils
{
	public static float GetCameraHeight()
	{
		return 2f * Camera.main.orthographicSize;
	}

	/// <summary>
	/// A copy of go that grows to scale times its size and fades out over duration, then is
	/// destroyed.
	/// </summary>
	public static void AnimateGhost(GameObject go, float scale, float duration, GameObject parent, EventDelegate.Callback onFinished)
	{
		GameObject ghost = Object.Instantiate(go, go.transform.position, go.transform.rotation);
		if (parent != null)
		{
			ghost.transform.SetParent(parent.transform);
		}

		TweenScale.Begin(ghost, duration, go.transform.localScale * scale);
		TweenAlpha fade = TweenAlpha.Begin(ghost, duration, 0f);
		EventDelegate.Set(fade.onFinished, delegate()
		{
			Object.Destroy(ghost);
			if (onFinished != null)
			{
				onFinished();
			}
		});
	}
}
