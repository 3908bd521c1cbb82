using System;
using Leaf;
using UnityEngine;

/// <summary>
/// One card of a level as the level file describes it; the card changes it as play goes on.
/// </summary>
[Serializable]
public class CardConfig
{
	public ValueKind value;
	public bool visible;
	/// <summary>
	/// Added to the value at each deck play: 1, -1, or 999 for a random turn.
	/// </summary>
	public int rotate;
	public int leafs;
	public bool gold;
	public bool blue;
	public bool mummy;
	public bool lians;
	public bool green;
	public int liansColor;
	public LockColor locks;
	public LockColor key;
	public Vector3 position;
}
