using UnityEngine;

/// <summary>
/// Sliced sprite is capable of stretching itself in a way that doesn't distort the edges.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Always Sliced, so the edges keep their size while the centre stretches.
	/// </summary>
	public override Type type { get { return Type.Sliced; } }
}
