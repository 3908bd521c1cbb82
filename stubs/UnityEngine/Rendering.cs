// Stand-ins for Unity's camera, sprites, colours and animators: the engine's renderer is not to be
// had here, so these only hold what the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();
		public float orthographicSize = 5f;

		public Camera()
		{
			cameras.Add(this);
		}

		/// <summary>
		/// The first camera made that still exists.
		/// </summary>
		public static Camera main
		{
			get { return cameras.Find(camera => camera != null); }
		}

		public float aspect
		{
			get { return (float) Screen.width / Screen.height; }
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Sprite : Object
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }

		public int GetInteger(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) ? (int) value : 0;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Linear between its keys, flat outside them.
		/// </summary>
		public float Evaluate(float time)
		{
			int i = 1;
			while (i < keys.Length - 1 && keys[i].time < time)
			{
				i++;
			}

			Keyframe a = keys[i - 1], b = keys[i];
			return a.value + (b.value - a.value) * Mathf.Clamp01((time - a.time) / (b.time - a.time));
		}
	}
}
