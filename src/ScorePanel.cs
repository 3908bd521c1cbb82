using UnityEngine;

public class ScorePanel : MonoBehaviour
{
	public static ScorePanel instance;

	/// <summary>
	/// Where floating score texts fly to; the panel itself when unset.
	/// </summary>
	public Transform floatingScoreTextTarget;
	public UILabel label;

	void Awake()
	{
		instance = this;
	}
}
