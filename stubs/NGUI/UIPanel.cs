// Stand-in for NGUI 2 UIPanel: a group of widgets with its clipping kind, clip range (centre x, y and size z, w)
// and alpha; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public UIDrawCall.Clipping clipping { get; set; }

	public Vector4 clipRange { get; set; }

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
