// Stand-in for Unity's sound device: a played clip is printed as "sound <clip name>".
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Debug.Log("sound " + clip.name);
		}
	}
}
