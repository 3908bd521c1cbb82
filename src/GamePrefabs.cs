using Leaf;
using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
	public static GamePrefabs instance;

	public GameObject card;
	public GameObject outside;
	public GameObject highlight;
	public GameObject scoreText;
	public GameObject cardDropEffect;
	public GameObject mummy;
	public GameObject leafs;
	public GameObject rotatePlus1;
	public GameObject rotateMinus1;
	public GameObject rotateRandom;
	/// <summary>
	/// One a lock colour, from LockColor 1 on.
	/// </summary>
	public GameObject[] locks;
	public GameObject[] keys;
	/// <summary>
	/// One a lians colour.
	/// </summary>
	public GameObject[] green;
	public GameObject[] lians;

	/// <summary>
	/// Card faces, four variants a value from Two to Joker.
	/// </summary>
	public Sprite[] cards;
	public Sprite[] goldCards;
	public Sprite[] blueCards;

	void Awake()
	{
		instance = this;
	}

	public Sprite GetCard(ValueKind value, int variant, bool gold, bool blue)
	{
		Sprite[] faces = gold ? goldCards : blue ? blueCards : cards;
		return Utils.GetArrayElement(faces, ((int) value - (int) ValueKind.Two) * 4 + variant, true);
	}
}
