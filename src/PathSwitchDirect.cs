/*
 * Carries one serialized public float, PosZ, on a scene object; it defaults to zero.
 */
using UnityEngine;

public class PathSwitchDirect : MonoBehaviour {

	public float PosZ;
   private  void Start () {
	
	}
	
   private  void Update () {
	
	}
}
