/*
 * Holds the game's sound clips in public fields, reached through the instance set in Awake. The
 * example scene fills each AudioClip field with a blank clip of the same name.
 */
using UnityEngine;

public class SoundFxManager : MonoBehaviour
{
	public static SoundFxManager instance;

	public AudioClip takeCard;
	public AudioClip goldCardTaken;
	public AudioClip blueCardTaken;
	public AudioClip greenCardTaken;
	public AudioClip keyCardTaken;
	public AudioClip showCard;
	public AudioClip moveFromDeckToTop;
	public AudioClip liansRemoved;
	public AudioClip mummyRemoved;
	public AudioClip lockRemoved;
	public AudioClip removeLeaf;
	public AudioClip addLeaf;
	public AudioClip rotateCardValue;
	public AudioClip goalCompleted;

	void Awake()
	{
		instance = this;
	}
}
