/*
 * The game counts as in progress while a GameLogic is registered and has not ended.
 */
using UnityEngine;

public abstract class GameLogicAbstract : MonoBehaviour
{
	internal bool gameEnded;

	public static bool GameInProgress()
	{
		return The.gameLogic != null && !The.gameLogic.gameEnded;
	}
}
