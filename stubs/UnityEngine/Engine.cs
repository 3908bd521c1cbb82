// The engine stand-in's frame: Unity runs it itself; here only the example and the tests call Step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		internal static int frame;
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>
		/// Time advances; Awake and Start for behaviours not yet started; Update; coroutines;
		/// end-of-frame waits; timed destroys.
		/// </summary>
		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Wake();

			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}

			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					Call(behaviour, "Update");
				}
			}

			Array.ForEach(coroutines.ToArray(), c => c.Step(false));
			Array.ForEach(coroutines.ToArray(), c => c.Step(true));
			coroutines.RemoveAll(c => c.done);

			foreach (KeyValuePair<Object, float> destroy in timedDestroys.FindAll(d => d.Value <= Time.time))
			{
				Object.Destroy(destroy.Key);
				timedDestroys.Remove(destroy);
			}
		}

		/// <summary>
		/// Awake for each behaviour on an active object that has not had it.
		/// </summary>
		internal static void Wake()
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
			}
		}

		/// <summary>
		/// Finds the method by name on the class or a base class, public or not.
		/// </summary>
		static void Call(MonoBehaviour behaviour, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(behaviour.GetType(), name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type type = key.Key; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}

				methods[key] = method;
			}

			if (method != null)
			{
				method.Invoke(behaviour, null);
			}
		}
	}
}
