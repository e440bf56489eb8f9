// Stand-in for NGUI 2 UISprite: a widget naming the atlas sprite it would draw, and how (simple, sliced, tiled).
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
	}

	string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public virtual Type type { get; set; }
}
