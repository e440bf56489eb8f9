using UnityEngine;

/// <summary>
/// One tile of the track. PathFactory lays tiles end to end by their Range.x; the end tile of a
/// segment turns on its switchCollider (a PathSwitchDirect trigger) when the next segment lies in
/// another lane. iPathType is the tile's pool slot in GameController.iPathPrbs.
/// </summary>
public class Path : MonoBehaviour
{
    /// <summary>
    /// Size of the tile; x is its length along the run.
    /// </summary>
    public Vector3 Range = new Vector3(3, 1, 3);

    public GameObject switchCollider;

    public int iPathType;

    /// <summary>
    /// A tile taken from the pool starts without a lane switch; the factory turns it on where the
    /// next segment changes lane.
    /// </summary>
    private void OnEnable()
    {
        if (switchCollider != null)
        {
            switchCollider.SetActive(false);
        }
    }
}
