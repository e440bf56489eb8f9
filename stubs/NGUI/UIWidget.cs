// Stand-in for NGUI 2 UIWidget: the state of a drawn element (colour, alpha, pivot); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center,
		Top,
		Bottom,
		Left,
		Right,
	}

	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot { get; set; }
}
