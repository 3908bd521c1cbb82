using UnityEngine;

namespace Util
{
	/// <summary>
	/// Counts a duration from its creation on Time.time.
	/// </summary>
	public class Timer
	{
		private readonly float start;
		private readonly float duration;

		public Timer(float duration)
		{
			this.start = Time.time;
			this.duration = duration;
		}

		public bool IsEnded()
		{
			return Time.time >= start + duration;
		}

		public float GetCompletePercent()
		{
			return duration > 0f ? Mathf.Clamp01((Time.time - start) / duration) : 1f;
		}
	}
}
