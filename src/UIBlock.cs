using UnityEngine;

/// <summary>
/// Splashes that block the player's view: a wing dragon that hits the runner leaves one on the
/// screen where it was hit, and it stays for the brick's buff time.
/// </summary>
public class UIBlock : MonoBehaviour
{
    /// <summary>
    /// aPos is a screen point (pixels from the bottom left); the splash is placed on this UI
    /// object, whose origin is the screen centre, and goes after aTime seconds of game time.
    /// </summary>
    public void AddBlock(Vector3 aPos, float aTime)
    {
        GameObject aBlock = new GameObject("block");
        aBlock.transform.parent = transform;
        aBlock.transform.localScale = Vector3.one;
        aBlock.transform.localPosition = new Vector3(aPos.x - Screen.width * 0.5f, aPos.y - Screen.height * 0.5f, 0);
        Destroy(aBlock, aTime);
    }
}
