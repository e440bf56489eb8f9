// Stand-in for NGUI 2 UIDraggablePanel: a clipped panel whose content is scrolled by moving the panel object
// (the clip range moves the other way); ResetPosition scrolls back to where it started. Its scroll bars are scene
// content that is not there.
using UnityEngine;

public class UIDraggablePanel : IgnoreTimeScale
{
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		Vector3 relative = mStartPosition - transform.localPosition;
		transform.localPosition = mStartPosition;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0)
		{
			Vector4 cr = panels[0].clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panels[0].clipRange = cr;
		}
	}
}
