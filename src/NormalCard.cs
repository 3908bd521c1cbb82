using Leaf;
using UnityEngine;

public class NormalCard : BoardCard
{
	/// <summary>
	/// Cover links are set before base.ManualStart; each covered card turns gray as it is covered.
	/// Only cards placed earlier are checked, so later cards lie on top.
	/// </summary>
	public override void ManualStart(CardConfig cardConfig)
	{
		config = cardConfig;

		foreach (CardObject cardObject in The.gameLogic.boardCards) {
			if (Overlaps(cardObject)) {
				SetThisCardCoversAnother(cardObject);
			}
		}

		base.ManualStart(cardConfig);

		if (config.key != LockColor.None) {
			The.gameLogic.OnKeyCreated(config.key);
		}
	}

	bool Overlaps(CardObject cardObject) {
		float dx = Mathf.Abs(cardObject.config.position.x - config.position.x);
		float dy = Mathf.Abs(cardObject.config.position.y - config.position.y);

		// Cards overlap when centres are within 1 unit horizontally and 1.452 vertically.
		return dx < 1f && dy < 1.452f;
	}

	private void SetThisCardCoversAnother(CardObject victim) {
		victims.Add(victim);
		victim.AddCover(this);
	}

    public override bool CanBeActivated() {
		if (The.gameLogic.state == GamePlayState.SelectCardForRemoval) {
			return base.CanBeActivated();
		}
        CardObject top = The.gameLogic.GetTopStrategy().top;
        // Playable when either card is a joker or the values differ by exactly one.
        return base.CanBeActivated() && (config.value == ValueKind.Joker || top.config.value == ValueKind.Joker || The.gameLogic.GetValueDiff(config.value, top.config.value) == 1);
    }
}
