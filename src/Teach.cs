using UnityEngine;

/// <summary>
/// Marker component with no behaviour; other scripts read teachID.
/// </summary>
public class Teach : MonoBehaviour {
	/// <summary>
	/// Defaults to 0 unless set in the Inspector.
	/// </summary>
	public int teachID = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
