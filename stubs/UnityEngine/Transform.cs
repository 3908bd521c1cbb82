// Stand-in for Unity's Transform: the engine is not to be had here. World position is the
// parent's world position plus the parent's world scale times the local position; rotation is
// stored, not composed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
				}
				else
				{
					Vector3 scale = parent.lossyScale;
					Vector3 offset = value - parent.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		/// <summary>
		/// Keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			Attach(newParent);
			position = world;
		}

		internal void Attach(Transform newParent)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}

			parent = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
		}

		/// <summary>
		/// A direct child by name, active or not.
		/// </summary>
		public Transform Find(string name)
		{
			return children.Find(child => child.gameObject.name == name);
		}
	}
}
