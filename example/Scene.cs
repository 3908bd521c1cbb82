/*
 * Builds the game scene in code and loads a level into it. The level JSON goes into The.level.
 * Components are only added here; their Awake and Start run later, when Engine.Step is first
 * called. GameLogic.Start reads The.level, so Build must come before any frame is stepped.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Leaf;
using UnityEngine;

/// <summary>
/// The host's part, standing in for the engine's scene: builds what the game scene holds, with
/// blank placeholders for its art and sounds, and loads a level into it.
/// </summary>
public static class Scene
{
	static GameObject prefabs;

	public static GameLogic Build(string levelJson)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Game.ToString());
		// IncludeFields is needed because Level and CardConfig hold public fields, not properties.
		// The enum converter lets values be written by name, such as "Ace".
		The.level = JsonSerializer.Deserialize<Level>(levelJson, new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });
		// The size is set before the ScreenSizeListener's Awake records it, so the listener does
		// not report a change on its first Update.
		Screen.SetResolution(720, 1280, false);

		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("ScreenSizeListener").AddComponent<ScreenSizeListener>();

		// Prefabs lie under an inactive root so nothing in them runs.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GamePrefabs gamePrefabs = new GameObject("GamePrefabs").AddComponent<GamePrefabs>();
		gamePrefabs.card = Prefab("card");
		gamePrefabs.card.AddComponent<Animate>();
		GameObject shadow = Prefab("Shadow");
		// Each card copied from the prefab carries a hidden Shadow child.
		shadow.transform.SetParent(gamePrefabs.card.transform);
		shadow.SetActive(false);
		gamePrefabs.outside = Prefab("back");
		gamePrefabs.highlight = Prefab("highlight");
		gamePrefabs.scoreText = Prefab("scoreText");
		ScoreText scoreText = gamePrefabs.scoreText.AddComponent<ScoreText>();
		scoreText.textNgui = gamePrefabs.scoreText.AddComponent<UILabel>();
		gamePrefabs.mummy = Part("mummy");
		gamePrefabs.leafs = Part("leafs");
		gamePrefabs.rotatePlus1 = Part("rotate+1");
		gamePrefabs.rotateMinus1 = Part("rotate-1");
		gamePrefabs.rotateRandom = Part("rotate?");
		// The range starts at 1, so index 0 holds Red, matching LockColor minus one. The names
		// come out as, for example, "lock Red".
		gamePrefabs.locks = Enumerable.Range(1, CardObject.KeyColorCount).Select(i => Part("lock " + (LockColor) i)).ToArray();
		gamePrefabs.keys = Enumerable.Range(1, CardObject.KeyColorCount).Select(i => Part("key " + (LockColor) i)).ToArray();
		// Lians colours index from 0, giving names such as "green 0" and "lians 0".
		gamePrefabs.green = Enumerable.Range(0, CardObject.MaxLiansColors).Select(i => Part("green " + i)).ToArray();
		gamePrefabs.lians = Enumerable.Range(0, CardObject.MaxLiansColors).Select(i => Part("lians " + i)).ToArray();
		gamePrefabs.cards = Faces("");
		gamePrefabs.goldCards = Faces(" gold");
		gamePrefabs.blueCards = Faces(" blue");

		SoundFxManager sounds = new GameObject("SoundFxManager").AddComponent<SoundFxManager>();
		// Every AudioClip field gets a blank clip named after the field. SoundUtils.PlaySound
		// therefore never skips a clip, and the audio stub prints, for example, "sound takeCard".
		foreach (var field in typeof(SoundFxManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(sounds, new AudioClip { name = field.Name });
			}
		}

		ScorePanel scorePanel = new GameObject("ScorePanel").AddComponent<ScorePanel>();
		scorePanel.transform.position = new Vector3(0f, 4.5f);
		scorePanel.label = Label(scorePanel.gameObject, "0");

		GameLogic gameLogic = new GameObject("GameLogic").AddComponent<GameLogic>();
		gameLogic.board = new GameObject("Board").AddComponent<BoardScaler>();
		gameLogic.Hand = new GameObject("Hand").transform;
		gameLogic.Hand.position = new Vector3(-1.5f, -3.5f);
		gameLogic.Top = new GameObject("Top").transform;
		gameLogic.Top.position = new Vector3(1.5f, -3.5f);

		CaptureGoldCardsCheck gold = new GameObject("Gold cards").AddComponent<CaptureGoldCardsCheck>();
		// The goal labels start empty; GameLogic.Start fills them through Sync(true).
		gold.Remaining = Label(gold.gameObject, "");
		CaptureBlueCardsCheck blue = new GameObject("Blue cards").AddComponent<CaptureBlueCardsCheck>();
		blue.Remaining = Label(blue.gameObject, "");
		CardsInRowWinCheck run = new GameObject("Cards in a row").AddComponent<CardsInRowWinCheck>();
		run.Remaining = Label(run.gameObject, "");
		CoinsLeftCheck coins = new GameObject("Coins left").AddComponent<CoinsLeftCheck>();
		coins.CoinsLeft = Label(coins.gameObject, "");
		// Print lists the active checks in this order.
		gameLogic.winChecks = new WinCheck[] { gold, blue, run, coins };
		return gameLogic;
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// Every prefab and part gets a SpriteRenderer, which Draw reads for the face name and the
		// gray tint.
		prefab.transform.SetParent(prefabs.transform);
		prefab.AddComponent<SpriteRenderer>();
		return prefab;
	}

	/// <summary>
	/// An obstacle drawn on a card, with the animator its script drives.
	/// </summary>
	static GameObject Part(string name)
	{
		GameObject part = Prefab(name);
		part.AddComponent<Animator>();
		return part;
	}

	static Sprite[] Faces(string kind)
	{
		// i runs from 8 to 63, 56 sprites, four for each value from Two (2) to Joker (15), and i /
		// 4 gives the value. GetCard's index ((value − 2) × 4 + variant) lines up: King, variant
		// 1, gives index 45, which is i = 53, and 53 / 4 = 13, King.
		return Enumerable.Range(4 * (int) ValueKind.Two, 4 * (ValueKind.Joker - ValueKind.Two + 1)).Select(i => new Sprite { name = (ValueKind) (i / 4) + kind }).ToArray();
	}

	static UILabel Label(GameObject parent, string text)
	{
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.transform.SetParent(parent.transform);
		label.text = text;
		return label;
	}
}
