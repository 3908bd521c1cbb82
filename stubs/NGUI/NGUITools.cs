// Stand-in for NGUI's NGUITools: the NGUI asset is not to be had here.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab under parent, at local zero with scale one.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
