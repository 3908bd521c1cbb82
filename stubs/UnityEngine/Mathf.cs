// Stand-in for Unity's Mathf, Random, Time, Screen and Debug: the engine is not to be had here.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float) Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float) Math.Pow(f, p); }
		public static float Floor(float f) { return (float) Math.Floor(f); }
		public static float Sin(float f) { return (float) Math.Sin(f); }
		public static int RoundToInt(float f) { return (int) Math.Round(f); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	/// <summary>
	/// Set by Engine.Step.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;

		/// <summary>
		/// Width and height change at once and fullscreen is ignored, while Unity applies a
		/// resolution change only after the current frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// context is ignored.
		/// </summary>
		public static void Log(object message, Object context = null)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("error: " + message);
		}
	}
}
