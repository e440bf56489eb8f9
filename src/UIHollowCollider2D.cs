/*
 * Blocks touches everywhere in a Size-wide area centred on the origin except one rectangular hole.
 * It does this by stretching four tiled, collider-bearing sprites above, below, left and right of
 * the hole. Awake sets their pivots and colliders, and SetHollow resizes them for a new hole.
 */
using UnityEngine;

public class UIHollowCollider2D : MonoBehaviour {
	public const bool IsNgui3 = true;
	public UISprite[] myBG;
	public UISprite myS;
	public Vector3 Size;
	public Vector2 HPos;
	public Vector2 HSize;
	// Use this for initialization
	void Awake () {
		// The pivots make each sprite grow away from the hole: the top one is anchored at its
		// bottom edge, the bottom one at its top, and the side ones at their inner edges.
		for (int i = 0; i < myBG.Length; i++) {
			if(i==0){
				myBG[i].pivot = UIWidget.Pivot.Bottom;
			}else if(i==1){
				myBG[i].pivot = UIWidget.Pivot.Top;
			}else if(i==2){
				myBG[i].pivot = UIWidget.Pivot.Right;
			}else if(i==3){
				myBG[i].pivot = UIWidget.Pivot.Left;
			}
			myBG[i].type = UISprite.Type.Tiled;
			if(myBG[i].gameObject.GetComponent<BoxCollider>()==null){
				NGUITools.AddWidgetCollider (myBG[i].gameObject);
			}
			if(myS!=null)
			{
				myS.type = UISprite.Type.Simple;
			}
		}
	}
	void Start () {
		SetHollow ((Vector2)new Vector3 (400, -150, 0), (Vector2)new Vector3 (91, 91, 0));
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void SetHollow(Vector2 aPos, Vector2 aSize)
	{
		HPos = aPos;
		HSize = aSize;
		// Example with Size (1280, 720) and the hole set in Start: the top strip sits at y -104.5
		// and is 464.5 tall, and the bottom strip sits at -195.5 and is 164.5 tall. The side
		// strips are 994.5 and 194.5 wide, which with the 91-wide hole add up to 1280. A hole that
		// reaches past an edge clamps that strip to zero.
		float H = aPos.y + aSize.y / 2;
		float H1 = Size.y / 2 - H;
		float H2 = aPos.y - aSize.y / 2;
		float H3 = Size.y / 2 + H2;
		float L = aPos.x - aSize.x / 2;
		float L1 = Size.x / 2 + L;
		float L2 = aPos.x + aSize.x / 2;
		float L3 = Size.x / 2 - L2;
		if (H1 < 0) {
			H1 = 0;
		}
		myBG [0].transform.localScale = new Vector3 (Size.x, H1, myBG[0].transform.localScale.z);
		myBG [0].transform.localPosition = new Vector3 (0, H, myBG[0].transform.localPosition.z);
		if (H3 < 0) {
			H3 = 0;
		}
		myBG [1].transform.localScale = new Vector3 (Size.x, H3, myBG[0].transform.localScale.z);
		myBG [1].transform.localPosition = new Vector3 (0, H2, myBG[1].transform.localPosition.z);
		if (L1 < 0) {
			L1 = 0;
		}
		myBG [2].transform.localScale = new Vector3 (L1, aSize.y, myBG[2].transform.localScale.z);
		myBG [2].transform.localPosition = new Vector3 (L, aPos.y, myBG[2].transform.localPosition.z);
		if (L3 < 0) {
			L3 = 0;
		}
		myBG [3].transform.localScale = new Vector3 (L3, aSize.y, myBG[3].transform.localScale.z);
		myBG [3].transform.localPosition = new Vector3 (L2, aPos.y, myBG[3].transform.localPosition.z);
	}
	public void Close()
	{
	}
}
