// Stand-in for NGUI's widgets: the NGUI asset is not to be had here, so these hold what the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.white;
}
