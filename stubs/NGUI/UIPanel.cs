// Stand-in for NGUI 2 UIPanel: a group of widgets with its clipping kind, clip range (centre x, y and size z, w)
// and alpha; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	Vector4 mClipRange = Vector4.zero;
	float mAlpha = 1f;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
