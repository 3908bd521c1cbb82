/*
 * Reports whether a scene, looked up by its enum name, is loaded.
 */
using UnityEngine.SceneManagement;

public class ScenesLogic
{
	public bool IsSceneLoaded(Scenes scene)
	{
		return SceneManager.GetSceneByName(scene.ToString()).isLoaded;
	}
}
