/*
 * Drives one card's on-screen state from its CardConfig. ManualStart checks the config and places
 * the card, then Repaint rebuilds the attached parts, gray tint, face or back, and depth from that
 * config. The covers set keeps a card gray while other cards lie on it, and reveals it when the
 * last one is removed. Depth is held twice, as transform z and as SpriteRenderer sorting order,
 * and SetZ computes both from order and the base orders recorded in layers. Clicks go through
 * OnMouseDown and MouseDown to the deck, the stash or Activate, while game events such as unlocks
 * and card use change the config and its parts together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Leaf;
using UnityEngine;

public class CardObject : MonoBehaviour
{
	/// <summary>
	/// Card settings that this object both reads and rewrites as the card changes, such as leafs,
	/// value, locks, key, lians and visibility.
	/// </summary>
	internal CardConfig config;
	/// <summary>
	/// Set by Activate; MouseDown does not activate the card again while this is true.
	/// </summary>
	internal bool activated;

	/// <summary>
	/// Base depth for the formula z = 100 - order / 100, so order 0 sits at z 100 and higher orders
	/// come nearer.
	/// </summary>
	public const float startingZ = 100.0f;
	public const int MaxPossibleLeafs = 6;
	public const int MaxLiansColors = 2;
	/// <summary>
	/// Upper bound on the count passed to the lians animator.
	/// </summary>
	public const int MaxGreenCardCount = 5;
	public const int KeyColorCount = 6;

	protected GameObject goldObject;
	protected GameObject blueObject;
	/// <summary>
	/// Cards lying on top of this one; while the set is non-empty the card is gray, and removing
	/// the last one reveals it.
	/// </summary>
	protected HashSet<CardObject> covers = new HashSet<CardObject>();
	/// <summary>
	/// Cards this one lies on, filled when this card is placed over them.
	/// </summary>
	internal List<CardObject> victims = new List<CardObject>();

	/// <summary>
	/// Stacking step: each unit shifts the target position 0.025 left and 0.05 down.
	/// </summary>
	public int? offset;

	/// <summary>
	/// Depth order read by SetZ; larger values give a smaller z and a higher sorting order.
	/// </summary>
	private float order;
	/// <summary>
	/// Each child SpriteRenderer mapped to its sorting order as captured before SetZ adds depth
	/// offsets.
	/// </summary>
	private Dictionary<SpriteRenderer, int> layers = new Dictionary<SpriteRenderer, int>();
	private Sprite originalSprite;
	private GameObject outside;
	private GameObject liansObject;
	private GameObject mummyObject;
	private GameObject lockObject;
	private GameObject keyObject;
	private GameObject greenObject;
	private GameObject leafsObject;
	private Animator leafsAnimator;
	private Animator mummyAnimator;
	private Animator liansAnimator;
	private Animator rotateAnimator;
	private Animate animate;
	/// <summary>
	/// Leaf count at start; SetLeafs never raises the count above it.
	/// </summary>
	private int maxLeafs = 0;
	private GameObject rotateObject;
	/// <summary>
	/// Value whose face sprite is shown; null while the card is hidden or before it is first shown.
	/// </summary>
	private ValueKind? visibleValue;
	/// <summary>
	/// Random sprite variant from 0 to 3, chosen once in ManualStart.
	/// </summary>
	private int color;
	private GameObject shadow;
	internal bool isNextCard = false;
	private bool gray;
	private bool highlight;
	private GameObject highlightObject;
	/// <summary>
	/// These flags make sure the rotate and lians animators are looked up only once and then
	/// cached.
	/// </summary>
	private bool rotateAnimatorFilled;
	private bool liansAnimatorFilled;

	/// <summary>
	/// Config must be assigned before GetTargetPosition and Repaint, which both read it.
	/// Out-of-range lock or key colors are clamped to the prefab array length, and Repaint maps
	/// that length to the last element because it indexes with the color minus one.
	/// </summary>
	public virtual void ManualStart(CardConfig cardConfig)
	{
		animate = GetComponent<Animate>();
		shadow = transform.Find("Shadow").gameObject;
		color = UnityEngine.Random.Range(0, 4);

		config = cardConfig;

		if ((int) config.locks > GamePrefabs.instance.locks.Length) {
			Debug.LogError("Too big lock color " + config.locks + " for " + ToString());
			config.locks = (LockColor) GamePrefabs.instance.locks.Length;
		}

		if ((int)config.key > GamePrefabs.instance.keys.Length) {
			Debug.LogError("Too big key color " + config.key + " for " + ToString());
			config.key = (LockColor) GamePrefabs.instance.keys.Length;
		}

		Vector3 pos = GetTargetPosition();

		transform.localPosition = pos;

		maxLeafs = config.leafs;

		Repaint();
	}

	/// <summary>
	/// The card starts at the hand's x and y but already at its target depth, then moves to the
	/// board with input blocked and sound on.
	/// </summary>
	public void FlyFromdeckToBoard(float delay) {
		Vector3 pos = GetTargetPosition();
		Vector3 handPosition = The.gameLogic.Hand.position;
		transform.localPosition = new Vector3(handPosition.x, handPosition.y, pos.z);
		MoveTo(pos, null, delay, true, true);
	}

	/// <summary>
	/// Can be called repeatedly, because CheckPart creates each part only once and removes it when
	/// its flag is off.
	/// </summary>
	public virtual void Repaint()
	{
		// After both clamps, the lians color is a valid index into both the green and the lians
		// prefab arrays.
		config.liansColor = Mathf.Clamp(config.liansColor, 0, GamePrefabs.instance.green.Length - 1);
		config.liansColor = Mathf.Clamp(config.liansColor, 0, GamePrefabs.instance.lians.Length - 1);

		CheckPart(config.green, ref greenObject, GamePrefabs.instance.green[config.liansColor]);
		CheckPart(config.mummy, ref mummyObject, GamePrefabs.instance.mummy);
		CheckPart(config.lians, ref liansObject, GamePrefabs.instance.lians[config.liansColor]);

		// Only 1, -1 and 999 are handled; for any other value, 0 included, rotateObject is left as
		// it is.
		switch (config.rotate) {
			case 1:
				CheckPart(config.rotate == 1, ref rotateObject, GamePrefabs.instance.rotatePlus1);
				break;
			case -1:
				CheckPart(config.rotate == -1, ref rotateObject, GamePrefabs.instance.rotateMinus1);
				break;
			case 999:
				CheckPart(config.rotate == 999, ref rotateObject, GamePrefabs.instance.rotateRandom);
				break;
		}

		// The prefab index is the color value minus one.
		CheckPart(config.locks != LockColor.None, ref lockObject, 
			Utils.GetArrayElement(GamePrefabs.instance.locks, (int) config.locks - 1, false)
		);

		CheckPart(config.key != LockColor.None, ref keyObject, 
			Utils.GetArrayElement(GamePrefabs.instance.keys, (int)config.key - 1, false)
		);

		CheckPart(config.leafs > 0, ref leafsObject, GamePrefabs.instance.leafs);

		// The leafs animator is looked up again on every repaint, while the lians animator is
		// cached after its first lookup.
		if (leafsObject != null) {
			leafsAnimator = leafsObject.GetComponentInChildren<Animator>();
			UpdateLeafs(); 
		}

		if (mummyObject != null) {
			mummyAnimator = mummyObject.GetComponentInChildren<Animator>();
		}

		if (liansObject != null) {
			if (!liansAnimatorFilled) {
				liansAnimatorFilled = true;
				liansAnimator = liansObject.GetComponentInChildren<Animator>();
			}
			UpdateLians(); 
		}

		if (covers.Count == 0) {
			UnsetGray();
		} else {
			SetGray();
		}

		if (!config.visible) {
			HideRaw();
		} else {
			ShowRaw();
		}

		// UpdateLayers runs after the parts and visibility have changed, so newly added renderers
		// are captured and given their depth.
		UpdateLayers();
		SetName();
		SetZ();
	}

	/// <summary>
	/// The gray flag makes repeated calls do nothing.
	/// </summary>
	void SetGray() {
		if (!gray) {
			gray = true;

			foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers) {
				if (keyValuePair.Key != null) {
					keyValuePair.Key.color = Color.gray;
				}
			}
		}
	}

	void UnsetGray() {
		if (gray) {
			gray = false;

			foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers) {
				if (keyValuePair.Key != null) {
					keyValuePair.Key.color = Color.white;
				}
			}
		}
	}

	void SetName() {
		name = ToString();
	}

	/// <summary>
	/// Builds the value name followed by flag words; for example, a hidden card with rotate 1 and 2
	/// leafs gives the value followed by HiddenRotate1Leafs2, and SetName uses this string as the
	/// GameObject name.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder(config.value.ToString());
		if (!config.visible) {
			sb.Append("Hidden");
		}
		if (config.rotate != 0) {
			sb.AppendFormat("Rotate{0}", config.rotate);
		}
		if (config.leafs != 0) {
			sb.AppendFormat("Leafs{0}", config.leafs);
		}
		if (config.gold) {
			sb.Append("Gold");
		}
		if (config.blue) {
			sb.Append("Blue");
		}
		if (config.mummy) {
			sb.Append("Mummy");
		}
		if (config.lians) {
			sb.Append("Lians");
		}
		if (config.green) {
			sb.Append("Green");
		}

		return sb.ToString();
	}

	void UpdateLeafs() {
		if (leafsAnimator != null) {
			leafsAnimator.SetInteger("count", config.leafs);
		}
	}

	/// <summary>
	/// Shows how many green cards of this lians color are still left, capped at 5; for example, 7
	/// left shows 5, and without a game logic it shows 5.
	/// </summary>
	void UpdateLians() {
		if (liansAnimator != null) {
			int count = The.gameLogic != null ? Mathf.Min(The.gameLogic.leftGreenCards[config.liansColor], MaxGreenCardCount) : MaxGreenCardCount;
			liansAnimator.SetInteger("count", count);
		}
	}

	/// <summary>
	/// The stored base orders are written back first, so orders already raised by SetZ are not
	/// captured again as bases and stacked up on the next SetZ.
	/// </summary>
	void UpdateLayers() {
		//reset layers
		foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers)
		{
			if (keyValuePair.Key != null) {
				keyValuePair.Key.sortingOrder = keyValuePair.Value;
			}
		}

		layers = new Dictionary<SpriteRenderer, int>();
		foreach(SpriteRenderer it in GetComponentsInChildren<SpriteRenderer>()) {
			layers.Add(it, it.sortingOrder);
		}

		// GetComponentsInChildren skips inactive objects, and SetZ can deactivate the shadow, so
		// the shadow is added by hand.
		SpriteRenderer shadowRenderer = shadow.GetComponent<SpriteRenderer>();
		if (!layers.ContainsKey(shadowRenderer)) {
			layers.Add(shadowRenderer, shadowRenderer.sortingOrder);
		}

		SetNewZ(config.position.z);
	}

	/// <summary>
	/// Adds a child from the prefab only if none exists yet; when the flag is off or no prefab is
	/// given, the existing part is destroyed.
	/// </summary>
	protected void CheckPart(bool set, ref GameObject obj, GameObject prefab) {
		if (set && prefab != null) {
	        if (obj == null) {
				obj = NGUITools.AddChild(gameObject, prefab);
			}
	    } else {
			Destroy(obj);
		}
	}

	public void AddCover(CardObject cardObject) {
		covers.Add(cardObject);
		SetGray();
	}

	/// <summary>
	/// Losing the last cover turns the card face up and repaints it, which also clears the gray
	/// tint.
	/// </summary>
	public void RemoveCover(BoardCard boardCard) {
		covers.Remove(boardCard);
		if (covers.Count == 0) {
			Show();
			Repaint();
		}
	}

	public void Show() {
		config.visible = true;
		ShowRaw();
	}

	/// <summary>
	/// Runs when the card was face up or has no back object yet: it disables every tracked renderer
	/// and adds the back prefab.
	/// </summary>
	void HideRaw() {
		if (visibleValue.HasValue || outside == null) {
			visibleValue = null;
			foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers)
			{
				if (keyValuePair.Key != null) {
					keyValuePair.Key.enabled = false;
				}
			}

			outside = NGUITools.AddChild(gameObject, GamePrefabs.instance.outside);
		}
	}

	void ShowRaw() {

		// The sound plays only when a value was already showing before this call and the Game
		// scene is loaded.
		if (visibleValue.HasValue && The.scenesLogic.IsSceneLoaded(Scenes.Game)) {
			SoundUtils.PlaySound(SoundFxManager.instance.showCard);
		}

		if (!visibleValue.HasValue) {
			foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers)
			{
				if (keyValuePair.Key != null) {
					keyValuePair.Key.enabled = true;
				}
			}

			Destroy(outside);
		}

		// The face sprite is reloaded only on first show or after the value has changed, for
		// example by rotation; the gold and blue variants are not used in the Editor scene.
		if (!visibleValue.HasValue || visibleValue != config.value) {
			Sprite card = GamePrefabs.instance.GetCard(config.value, color, 
				!The.scenesLogic.IsSceneLoaded(Scenes.Editor) && config.gold, 
				!The.scenesLogic.IsSceneLoaded(Scenes.Editor) && config.blue
			);
			GetComponent<SpriteRenderer>().sprite = card;
		}

		visibleValue = config.value;
	}

	public void OnMouseDown()
	{
		if (GameLogic.IsInputEnabled()) {
			MouseDown();
		}
	}

	/// <summary>
	/// Checks in this order: the next card opens the deck, the stash's current card is unstashed,
	/// and otherwise an unactivated card is activated if CanBeActivated allows it.
	/// </summary>
	protected virtual void MouseDown()
	{
		if (The.gameLogic.IsInputLocked()) {
			return;
		}

		if (isNextCard) {
			The.gameLogic.ActivateDeck();
		} else
		if (The.gameLogic.stash.current == this) {
			The.gameLogic.GetStashStrategy().Unstash();
		} else
		if (!activated && CanBeActivated()) {
			Activate();
		}
	}

	/// <summary>
	/// Fires a collection callback for each feature; the key is cleared from config after it is
	/// collected, so a later Activate does not collect it again.
	/// </summary>
	public virtual void Activate()
	{
		activated = true;

		if (config.gold) {
			The.gameLogic.OnGoldCardCollected(this);
		}
		if (config.blue) {
			The.gameLogic.OnBlueCardCollected(this);
		}
		if (config.green) {
			The.gameLogic.OnGreenCardCollected(config.liansColor);
		}
		if (config.key != LockColor.None) {
			The.gameLogic.OnKeyCollected(config.key);
			Destroy(keyObject);
			config.key = LockColor.None;
		}
	}

	protected void UseCard()
	{
		// The score comes from the top strategy's current run length, passed to
		// ScoresConfig.GetScores.
		The.gameLogic.AddScore(ScoresConfig.GetScores(The.gameLogic.GetTopStrategy().currentCardsInRow, config), gameObject, ColorKind.None, config);
		The.gameLogic.OnCardUse();
	}

    /// <summary>
    /// Removes the highlight object first and adds a CardMover on first use; it returns the mover's
    /// coroutine so callers can wait on it.
    /// </summary>
    public Coroutine MoveTo(Vector3 to, Vector3? rotateTo = null, float delay = 0, bool blockInput = true, bool sound = false, bool localPosition = true)
    {
		DestroyHighlight();

		CardMover mover = GetComponent<CardMover>();

		if (!mover) {
			mover = gameObject.AddComponent<CardMover>();
		}

		return mover.MoveTo(this, to, rotateTo, delay, blockInput, sound, localPosition);
    }

	Quaternion GetCardRotation(Vector3 from, Vector3 to, float p)
	{
		List<Vector3> rotateTop = new List<Vector3>() {
			new Vector3(-50f, 0, 0),
			new Vector3(0, 0, 0),
			new Vector3(50f, 0, 0)
		};

		List<Vector3> rotateBottom = new List<Vector3>() {
			new Vector3(50f, 0, 0),
			new Vector3(0, 0, 0),
			new Vector3(-50f, 0, 0)
		};

		List<Vector3> rotateLeft = new List<Vector3>() {
			new Vector3(0f, -50, 0),
			new Vector3(0, 0, 0),
			new Vector3(0, 50f, 0)
		};

		List<Vector3> rotateRight = new List<Vector3>() {
			new Vector3(0f, 50, 0),
			new Vector3(0, 0, 0),
			new Vector3(0, -50f, 0)
		};

		List<Vector3> rotate;

		if (from.y < to.y) {
			rotate = rotateBottom;
		} else {
			rotate = rotateTop;
		}

		if (from.x < to.x) {
			rotate = rotateLeft;
		} else {
			rotate = rotateRight;
		}


		int f = 1 + rotate.Count;
		float period = 1.0f / f;
		float d = p / period;

		int l = (int) Mathf.Floor(d);
		float t = (d - l);

		Vector3 first = Vector3.zero;
		Vector3 sec = Vector3.zero;
		if (rotate.Count > l) {
			first = rotate[l];
		}
		if (l >= 1  && rotate.Count > l - 1) {
			sec = rotate[l - 1];
		}

		Vector3 rotationEuler = Vector3.Lerp(sec, first, t);

		return Quaternion.Euler(rotationEuler);
	}

	/// <summary>
	/// Example: position (1, 2, 30) with offset 2 gives (0.95, 1.9, 99.7).
	/// </summary>
	public Vector3 GetTargetPosition()
    {
        int dx = 0;
        if (offset != null) {
            dx = (int) offset;
        }

        return new Vector3(config.position.x - dx * 0.025f, config.position.y - dx * 0.05f, startingZ - config.position.z / startingZ);
    }

	/// <summary>
	/// Example: order 20 gives z 99.8 and a sorting order of base + 200 + 5 for part renderers, or
	/// base + 200 + 1 for the card's own renderer and the shadow, so parts draw above the face.
	/// While highlighted, the card moves just in front of the fade object, or to -9.1 if there is
	/// none, and z 200 adds 2000 to every sorting order.
	/// </summary>
	public void SetZ()
	{
		float z = order;
        float pos = startingZ - z / startingZ;
		if (highlight) {
			if (The.gameLogic.fade != null) {
				pos = The.gameLogic.fade.transform.position.z - 0.1f;
			} else {
				pos = -9.1f;
			}

			z = 200;
		}

		gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, pos);

		int layerOffset = 0;
		foreach (KeyValuePair<SpriteRenderer, int> keyValuePair in layers) {
			if (keyValuePair.Key != null) {
				layerOffset = keyValuePair.Key.gameObject != gameObject && keyValuePair.Key.gameObject != shadow ? 5 : 1;

				keyValuePair.Key.sortingOrder = Mathf.RoundToInt(keyValuePair.Value + z * 10f + layerOffset);
			}
		}

		// An uncovered card hides its shadow.
		if (!IsCovered()) {
			shadow.SetActive(false);
		}
	}

	void SetNewZ(float newZ) {
		order = newZ;
		SetZ();
	}

    /// <summary>
    /// A base card can never be activated; subclasses decide.
    /// </summary>
    public virtual bool CanBeActivated() {
		return false;
    }

    /// <summary>
    /// Only a card with lians of the matching color reacts; at zero remaining it updates the count
    /// and then drops the lians. The sound plays on every call.
    /// </summary>
    public void UnlockLians(int liansColor, int liansCount) {
		if (config.lians && config.liansColor == liansColor) {
			if (liansCount > 0) {
				UpdateLians();
			} else {
				UpdateLians();
				RemoveLiansRaw();
			}
		}

		SoundUtils.PlaySound(SoundFxManager.instance.liansRemoved);
	}

	public void RemoveLiansRaw() {
		config.lians = false;
		// The part is destroyed after liansDestroyDelay seconds rather than at once.
		Destroy(liansObject, The.gameLogic.liansDestroyDelay);
	}

	/// <summary>
	/// With an animator, leaving idle starts the exit animation, and MummyDestroy removes the
	/// object 0.45 s later.
	/// </summary>
	public void UnlockMummy() {
		if (config.mummy) {
			config.mummy = false;
			SoundUtils.PlaySound(SoundFxManager.instance.mummyRemoved);
			if (mummyAnimator != null) {
				mummyAnimator.SetBool("isIdle", false);
				StartCoroutine(MummyDestroy());
			} else {
				Destroy(mummyObject);
			}
		}
	}

	IEnumerator MummyDestroy()
	{
		yield return new WaitForSeconds(0.45f);

		Destroy(mummyObject);
	}

	/// <summary>
	/// Only a lock of the same color opens.
	/// </summary>
	public void UnlockLock(LockColor lockColor) {
		if (config.locks == lockColor) {
			UnlockLockRaw();
		}
	}

	public void UnlockLockRaw() {
		config.locks = LockColor.None;
		Destroy(lockObject);
        SoundUtils.PlaySound(SoundFxManager.instance.lockRemoved);
    }

	/// <summary>
	/// Each use from the board removes one leaf, down to zero.
	/// </summary>
	public void OnUseCardFromBoard() {
		if (config.leafs > 0) {
			SetLeafs(config.leafs - 1);
		    UpdateLeafs();
		}
	}

	/// <summary>
	/// The new count is clamped to 0..maxLeafs, and the animator flag tells it whether the count
	/// went down or up.
	/// </summary>
	void SetLeafs(int newLeafs) {
		newLeafs = Mathf.Clamp(newLeafs, 0, maxLeafs);
		if (config.leafs != newLeafs) {
			if (newLeafs < config.leafs) {
				SoundUtils.PlaySound(SoundFxManager.instance.removeLeaf);
				leafsAnimator.SetBool("isCountReduced", true);

			} else {
				SoundUtils.PlaySound(SoundFxManager.instance.addLeaf);
				leafsAnimator.SetBool("isCountReduced", false);
			}
			config.leafs = newLeafs;
		}
	}

	/// <summary>
	/// Leafs grow back by one, up to the starting count, but only while at least one is left. A
	/// rotating card shifts its value by its rotate step, or by a random 1 to 11 for 999, and wraps
	/// by 13 past either end, so one step above Ace lands 12 values below Ace.
	/// </summary>
	public void OnUseCardFromDeck() {
		if (config.leafs > 0) {
			SetLeafs(config.leafs + 1);
		    UpdateLeafs();
		}
			
		if (config.rotate != 0) {
			if (config.rotate == 999) {
				config.value += UnityEngine.Random.Range(1, 12);
			} else {
				config.value += config.rotate;
			}
			if (config.value > ValueKind.Ace) {
				config.value -= 13;
			}
			if (config.value < ValueKind.Two) {
				config.value += 13;
			}

			Repaint();

			SoundUtils.PlaySound(SoundFxManager.instance.rotateCardValue);

			if (rotateObject != null) {
				if (!rotateAnimatorFilled) {
					rotateAnimatorFilled = true;
					rotateAnimator = rotateObject.GetComponentInChildren<Animator>();
				}
				if (rotateAnimator != null) {
				    rotateAnimator.SetTrigger("Changed");
				}
			}
		}
	}

	public void RemoveGreen() {
		config.green = false;
		Repaint();
	}

	/// <summary>
	/// SetZ then moves the highlighted card in front of the fade layer.
	/// </summary>
	public void SetHighlight() {
		if (!highlight) {
			highlight = true;
			Debug.Log("Highlight " + this, this);
			highlightObject = The.gameLogic.CreateHighlightPrefab(gameObject);
			SetZ();
		}
	}

	public void ClearHighlight() {
		if (highlight) {
			highlight = false;
			DestroyHighlight();
			SetZ();
		}
	}

	void DestroyHighlight() {
		if (highlightObject != null) {
			Destroy(highlightObject);
		}
	}

	public void RemoveLeafs() {
		config.leafs = 0;
		Repaint();
	}

	public void RemoveKey() {
		config.key = LockColor.None;
		Repaint();
	}

	public void SetHint() {
		animate.StartAnimate();
	}

	public void ClearHint() {
		animate.StopAnimating();
	}

	public bool IsCovered() {
		return covers.Count > 0;
	}

	/// <summary>
	/// Example: relative order 10 with 40 total cards gives order 41, and relative order 50 gives
	/// 51.
	/// </summary>
	public void LowerZ(CardObject cardRelative) {
		SetNewZ(Mathf.Max(cardRelative.order + 1, The.gameLogic.totalCards + 1));
	}

    public GameObject GetShadow()
    {
        return shadow;
    }
}
