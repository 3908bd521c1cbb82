using UnityEngine;

/// <summary>
/// Base of the floating texts: a label that fades over animDuration and then calls onFinished.
/// </summary>
public abstract class TextAnimation : MonoBehaviour
{
	public bool alphaAnimations = true;
	public float animDuration = 1f;
	public UILabel textNgui;
	public UIWidget back;
	public EventDelegate.Callback onFinished;

	public virtual void Start()
	{
	}

	public abstract void StartAnimation(bool follow = true);
}
