// Stand-in for Unity's UnityEngine.Object: the engine is not to be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool IsNull(Object obj)
		{
			return (object) obj == null || obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}

			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Unity adds the type in brackets after the name; this stub gives the bare name.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// The object counts as null at once and is detached straight away, while Unity finishes a
		/// Destroy only at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}

			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if ((object) go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					Destroy(child.gameObject);
				}

				foreach (Component component in go.components.ToArray())
				{
					Destroy(component);
				}

				go.transform.Attach(null);
				Engine.objects.Remove(go);
			}
			else
			{
				Component component = (Component) obj;
				component.gameObject.components.Remove(component);
				Engine.behaviours.Remove(component as MonoBehaviour);
			}
		}

		public static void Destroy(Object obj, float seconds)
		{
			Engine.timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}

		/// <summary>
		/// Copies the whole object with its children and components; references inside the copied
		/// hierarchy point at the copies, and lists are copied rather than shared.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			// The copy keeps the source's name, where Unity adds "(Clone)". MemberwiseClone copies
			// every field, not only the serialized ones that Unity copies.
			GameObject copy = Copy(original, null, copies);

			foreach (object component in copies.Values)
			{
				if (component is Component && !(component is Transform))
				{
					for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
					{
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							field.SetValue(component, Remap(field.GetValue(component), copies));
						}
					}
				}
			}

			Engine.Wake();
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.Attach(parent);

			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component clone = (Component) component.MemberwiseClone();
					copies[component] = clone;
					copy.Add(clone);
				}
			}

			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, copy.transform, copies);
			}

			return copy;
		}

		static object Remap(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value is Object && copies.TryGetValue(value, out copy))
			{
				return copy;
			}

			if (value is Array)
			{
				Array array = (Array) ((Array) value).Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Remap(array.GetValue(i), copies), i);
				}

				return array;
			}

			if (value is IList)
			{
				IList list = (IList) Activator.CreateInstance(value.GetType());
				foreach (object item in (IList) value)
				{
					list.Add(Remap(item, copies));
				}

				return list;
			}

			if (value is IDictionary)
			{
				IDictionary dictionary = (IDictionary) Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in (IDictionary) value)
				{
					dictionary[Remap(entry.Key, copies)] = Remap(entry.Value, copies);
				}

				return dictionary;
			}

			return value;
		}
	}
}
