// Stand-in for Unity's MonoBehaviour and its coroutines: the engine is not to be had here.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Runs the routine to its first yield at once; Engine.Step resumes it.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine coroutine = StartCoroutine((IEnumerator) method.Invoke(this, null));
			coroutine.methodName = methodName;
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.ForEach(c => c.done |= c.owner == this && c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.ForEach(c => c.done |= c.owner == this);
		}

		/// <summary>
		/// Nothing here schedules an Invoke, so there is nothing to cancel.
		/// </summary>
		public void CancelInvoke(string methodName)
		{
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal string methodName;
		internal bool done;
		object wait;
		int yieldFrame;
		float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Resume()
		{
			done = done || !routine.MoveNext();
			wait = routine.Current;
			yieldFrame = Engine.frame;
			WaitForSeconds seconds = wait as WaitForSeconds;
			resumeTime = seconds != null ? Time.time + seconds.seconds : 0f;
		}

		/// <summary>
		/// Resumes when its wait is over; ends with its behaviour's destruction or its object's
		/// deactivation.
		/// </summary>
		internal void Step(bool endOfFrame)
		{
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				done = true;
			}

			if (done || (wait is WaitForEndOfFrame) != endOfFrame || yieldFrame == Engine.frame && !endOfFrame)
			{
				return;
			}

			Coroutine inner = wait as Coroutine;
			if (Time.time >= resumeTime && (inner == null || inner.done))
			{
				Resume();
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
