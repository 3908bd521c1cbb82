// Stand-in for Unity's scene loading: the scene's objects are built by the host, so loading a
// scene only ends the objects of the one before and records its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public bool isLoaded;
	}

	public static class SceneManager
	{
		static string loaded;

		public static void LoadScene(string name)
		{
			Engine.objects.FindAll(go => go.transform.parent == null).ForEach(Object.Destroy);
			loaded = name;
		}

		public static Scene GetSceneByName(string name)
		{
			return new Scene { isLoaded = loaded == name };
		}
	}
}
