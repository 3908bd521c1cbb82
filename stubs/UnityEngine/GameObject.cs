// Stand-in for Unity's GameObject: the engine is not to be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Unlike Unity, only the flag changes here; nothing calls OnEnable or OnDisable
			// directly.
			activeSelf = value;
			Engine.Wake();
		}

		internal void Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object) behaviour != null)
			{
				behaviour.awoken = false;
				behaviour.started = false;
				Engine.behaviours.Add(behaviour);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T) Activator.CreateInstance(typeof(T));
			Add(component);
			Engine.Wake();
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T) (object) component;
				}
			}

			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// Skips inactive objects and their children, as Unity does.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
			{
				found.AddRange(components.FindAll(c => c is T).ConvertAll(c => (T) (object) c));
				foreach (Transform child in transform.children)
				{
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}

			return found.ToArray();
		}
	}
}
