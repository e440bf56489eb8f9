/*
 * Fits a clipped panel's clip rectangle to the screen minus the pad values via
 * UIUtils.GetScreenPadBounds. It then moves and sizes an optional backdrop sprite and outline
 * collider to the same rectangle and, when asked, resizes arrow scroll bars. Start applies this
 * when isNeedStartClip is set, and the four-argument SetClip stores new pads and reapplies.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
//屏幕裁剪
[AddComponentMenu("NGFrame/UI/UI Screen Clipped Panel")]

public class UIPanelScreenClipped : MonoBehaviour {
	public UISprite fixedBack;
	public bool isChangeScrollBar;//是否要修改滚动条
	public BoxCollider outlineCollider;//偏移框
	
	//左右上下偏移ui边缘
	public float padLeft = -1;
	public float padRight = -1;
	public float padUp = -1;
	public float padDown = -1;
	
	public bool isNeedStartClip = true;
	// Use this for initialization
	void Start () {
		if (isNeedStartClip) {
			SetClip();
		}
	}
	public void SetClip(float pl, float pr, float pu, float pd)
	{
		padLeft = pl;
		padRight = pr;
		padUp = pu;
		padDown = pd;
		SetClip ();
	}
	public void SetClip()
	{
		UIPanel panel = GetComponent<UIPanel>(); 
		
		// Panels without clipping are left as they are, along with the backdrop, collider and
		// scroll bars.
		if (panel.clipping == UIDrawCall.Clipping.None) {
			return;
		}
		// clipRange holds centre x, centre y, width and height, the order passed by ref and
		// rebuilt below.
		Vector4 rang = panel.clipRange;
		float _height = rang.w;
		float _width = rang.z;
		float _x = rang.x;
		float _y = rang.y;
		UIUtils.GetScreenPadBounds(padLeft,padRight,padUp,padDown,
		ref _x,ref _y,ref _width,ref _height);
		rang = new Vector4 (_x, _y, _width, _height);
		panel.clipRange = rang;
		if (fixedBack != null) {
			fixedBack.transform.localPosition = new Vector3(_x,_y,fixedBack.transform.localPosition.z);
			fixedBack.transform.localScale = new Vector3(_width,_height,fixedBack.transform.localScale.z);
		}
	
		if (outlineCollider != null) {
			outlineCollider.center = new Vector3(_x,_y,outlineCollider.center.z);
			outlineCollider.size = new Vector3(_width,_height,outlineCollider.size.z);
		}
		if(isChangeScrollBar == true){
			UIDraggablePanel dp = GetComponent<UIDraggablePanel>();
			// Scroll bars get the rectangle shifted by the panel's own local position, which puts
			// it in the parent's space.
			rang.x += this.transform.localPosition.x;
			rang.y += this.transform.localPosition.y;
			//设置滚动条大小
			if(dp.horizontalScrollBar != null && dp.horizontalScrollBar is UIScrollBarWithArrow){
				((UIScrollBarWithArrow)dp.horizontalScrollBar).SetBarSize(rang);

			}
			if(dp.verticalScrollBar != null && dp.verticalScrollBar is UIScrollBarWithArrow){
				((UIScrollBarWithArrow)dp.verticalScrollBar).SetBarSize(rang);
			}
		}
	}

}
