/*
 * Tags a scene object with a kind and a placement, held in two public enum fields that Unity
 * serializes per object.
 */
using UnityEngine;

public class PathMore : MonoBehaviour {

    public enum TYPE
    {
        /// <summary>
        /// Listed first, so iType defaults to it.
        /// </summary>
        EMPTY,
        TENGMAN,
        BLOCK1,
        BLOCK2,
        BLOCK3,
        TREE1,
        TREE2,
        TREE3,
        TIP,
        FINISH,

        TREE5,
        SHITOU1,
        XIANRENZHANG1,
        XIANRENZHANG2,
        HUOYAN1,
        HUOYAN2,
        HUOYAN3,
    }
    public enum POSITION
    {
        FORWARD,
        CENTER,
        BACK
    }
    public TYPE iType;
    public POSITION iPos;

   private  void Start () {
	}
	
   private  void Update () {
	
	}
}
