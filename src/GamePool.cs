using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pools for the track: one pool per prefab index for the path tiles, the path
/// decorations, the bricks and the items. Load fills a pool with inactive copies; Spawn takes a
/// copy (or makes a new one when the pool is empty) and activates it; Unspawn deactivates it and
/// gives it back for reuse.
/// </summary>
public class GamePool : MonoBehaviour
{
    private enum POOL_KIND
    {
        PATH,
        PATHMORE,
        BRICK,
        ITEM
    }

    private GameObject[][] mPrefabs = new GameObject[4][];
    private List<GameObject>[][] mFree = new List<GameObject>[4][];

    public void LoadPath(GameObject[] aPrefabs, int[] aCounts)
    {
        Load(POOL_KIND.PATH, aPrefabs, aCounts);
    }

    public void LoadPathMore(GameObject[] aPrefabs, int[] aCounts)
    {
        Load(POOL_KIND.PATHMORE, aPrefabs, aCounts);
    }

    public void LoadBrick(GameObject[] aPrefabs, int[] aCounts)
    {
        Load(POOL_KIND.BRICK, aPrefabs, aCounts);
    }

    public void LoadItem(GameObject[] aPrefabs, int[] aCounts)
    {
        Load(POOL_KIND.ITEM, aPrefabs, aCounts);
    }

    public GameObject SpawnmyPath(int aIndex, Vector3 aPos, Quaternion aRot)
    {
        return Spawn(POOL_KIND.PATH, aIndex, aPos, aRot);
    }

    public GameObject SpawnmyPathMore(int aIndex, Vector3 aPos, Quaternion aRot)
    {
        return Spawn(POOL_KIND.PATHMORE, aIndex, aPos, aRot);
    }

    public GameObject SpawnmyBrick(int aIndex, Vector3 aPos, Quaternion aRot)
    {
        return Spawn(POOL_KIND.BRICK, aIndex, aPos, aRot);
    }

    public GameObject SpawnmyItem(int aIndex, Vector3 aPos, Quaternion aRot)
    {
        return Spawn(POOL_KIND.ITEM, aIndex, aPos, aRot);
    }

    public void UnspawnmyPath(int aIndex, GameObject aObj)
    {
        Unspawn(POOL_KIND.PATH, aIndex, aObj);
    }

    public void UnspawnmyPathMore(int aIndex, GameObject aObj)
    {
        Unspawn(POOL_KIND.PATHMORE, aIndex, aObj);
    }

    public void UnspawnmyBrick(int aIndex, GameObject aObj)
    {
        Unspawn(POOL_KIND.BRICK, aIndex, aObj);
    }

    public void UnspawnmyItem(int aIndex, GameObject aObj)
    {
        Unspawn(POOL_KIND.ITEM, aIndex, aObj);
    }

    /// <summary>
    /// Keeps the prefab array and preloads aCounts[i] inactive copies of prefab i.
    /// </summary>
    private void Load(POOL_KIND aKind, GameObject[] aPrefabs, int[] aCounts)
    {
        int k = (int)aKind;
        mPrefabs[k] = aPrefabs;
        mFree[k] = new List<GameObject>[aPrefabs.Length];
        for (int i = 0; i < aPrefabs.Length; i++)
        {
            mFree[k][i] = new List<GameObject>();
            int aCount = i < aCounts.Length ? aCounts[i] : 0;
            for (int j = 0; j < aCount; j++)
            {
                GameObject aObj = Make(aKind, i, Vector3.zero, Quaternion.identity);
                aObj.SetActive(false);
                mFree[k][i].Add(aObj);
            }
        }
    }

    private GameObject Spawn(POOL_KIND aKind, int aIndex, Vector3 aPos, Quaternion aRot)
    {
        List<GameObject> aFree = mFree[(int)aKind][aIndex];
        if (aFree.Count == 0)
        {
            return Make(aKind, aIndex, aPos, aRot);
        }
        GameObject aObj = aFree[aFree.Count - 1];
        aFree.RemoveAt(aFree.Count - 1);
        aObj.transform.position = aPos;
        aObj.transform.rotation = aRot;
        aObj.SetActive(true);
        return aObj;
    }

    private void Unspawn(POOL_KIND aKind, int aIndex, GameObject aObj)
    {
        aObj.SetActive(false);
        List<GameObject> aFree = mFree[(int)aKind][aIndex];
        // An object given back twice is kept once, so two spawns never share it.
        if (!aFree.Contains(aObj))
        {
            aFree.Add(aObj);
        }
    }

    /// <summary>
    /// Makes an active copy of prefab aIndex. The pool slot says what the copy is, as the callers'
    /// index arithmetic does (path type = index, decoration/brick/item type = index + 1), so the
    /// copy's component carries the type of the pool it belongs to.
    /// </summary>
    private GameObject Make(POOL_KIND aKind, int aIndex, Vector3 aPos, Quaternion aRot)
    {
        GameObject aObj = (GameObject)Instantiate(mPrefabs[(int)aKind][aIndex], aPos, aRot);
        aObj.SetActive(true);
        if (aKind == POOL_KIND.PATH)
        {
            aObj.GetComponent<Path>().iPathType = aIndex;
        }
        else if (aKind == POOL_KIND.PATHMORE)
        {
            aObj.GetComponent<PathMore>().iType = (PathMore.TYPE)(aIndex + 1);
        }
        else if (aKind == POOL_KIND.BRICK)
        {
            aObj.GetComponent<Brick>().brickType = (Brick.BRICK_TYPE)(aIndex + 1);
        }
        else
        {
            aObj.GetComponent<Item>().itemType = (Item.ITEM_TYPE)(aIndex + 1);
        }
        return aObj;
    }
}
