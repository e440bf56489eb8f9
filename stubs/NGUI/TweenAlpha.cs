// Stand-in for NGUI 2 TweenAlpha: tweens the alpha of the object's panel, or else of its widget, from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float value = Mathf.Lerp(from, to, factor);
		if (mPanel == null && mWidget == null)
		{
			UIPanel[] panels = GetComponents<UIPanel>();
			mPanel = panels.Length > 0 ? panels[0] : null;
			if (mPanel == null)
			{
				mWidget = GetComponentInChildren<UIWidget>();
			}
		}
		if (mPanel != null)
		{
			mPanel.alpha = value;
		}
		else if (mWidget != null)
		{
			mWidget.alpha = value;
		}
	}
}
