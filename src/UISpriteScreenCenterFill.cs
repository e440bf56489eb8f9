/*
 * Start rescales the sprite's transform to the screen. A negative pad fills that axis with Screen
 * pixels, a positive pad takes the UIRoot-adjusted screen size less the pad on both sides, and
 * zero keeps the scale.
 */
using UnityEngine;

public class UISpriteScreenCenterFill : MonoBehaviour {
	
	private UISprite iSprite;
	
	public float padLR = -1;
	public float padTB = -1;
	// Use this for initialization
	void Start () {
		iSprite = this.gameObject.GetComponent<UISprite> ();
		Fill ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Fill()
	{
		float _x = this.transform.localScale.x;//获取原始大小
		float _y = this.transform.localScale.y;//获取原始大小
		if (padLR < 0) {//填充满屏幕
			_x = Screen.width;
		} else if (padLR > 0) {
			float _W = Camera.main.GetScreenWidth();//当前屏幕的实际大小
			float _w = _W*UIRoot.list[0].pixelSizeAdjustment;
			// For example, an adjusted width of 960 with padLR 20 gives a width of 920.
			_x = _w - padLR*2;
		}
		if (padTB < 0) {//填充满屏幕
			_y = Screen.height;
		} else if (padTB > 0) {
			float _H = Camera.main.GetScreenHeight();//当前屏幕的实际大小

			float _h = _H*UIRoot.list[0].pixelSizeAdjustment;
			_y = _h - padTB*2;
		}
		this.transform.localScale = new Vector3 (_x, _y, this.transform.localScale.z);
	}

}
