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
    /// Keeps the prefab array and preloads aCounts[i] inactive copies of prefab i. A later Load of
    /// the same kind replaces the prefabs; copies already made stay in their pools.
    /// </summary>
    private void Load(POOL_KIND aKind, GameObject[] aPrefabs, int[] aCounts)
    {
        int k = (int)aKind;
        mPrefabs[k] = aPrefabs;
        List<GameObject>[] aOld = mFree[k];
        mFree[k] = new List<GameObject>[aPrefabs.Length];
        for (int i = 0; i < aPrefabs.Length; i++)
        {
            if (aOld != null && i < aOld.Length && aOld[i] != null)
            {
                mFree[k][i] = aOld[i];
            }
            else
            {
                mFree[k][i] = new List<GameObject>();
            }
            int aCount = (aCounts != null && i < aCounts.Length) ? aCounts[i] : 0;
            for (int j = 0; j < aCount; j++)
            {
                GameObject aObj = Make(aKind, i, Vector3.zero, Quaternion.identity);
                if (aObj == null)
                {
                    break;
                }
                aObj.SetActive(false);
                mFree[k][i].Add(aObj);
            }
        }
    }

    private GameObject Spawn(POOL_KIND aKind, int aIndex, Vector3 aPos, Quaternion aRot)
    {
        List<GameObject> aFree = GetFree(aKind, aIndex);
        GameObject aObj = null;
        while (aFree != null && aFree.Count > 0)
        {
            aObj = aFree[aFree.Count - 1];
            aFree.RemoveAt(aFree.Count - 1);
            // A copy destroyed while it waited in the pool is skipped.
            if (aObj != null)
            {
                break;
            }
        }
        if (aObj == null)
        {
            return Make(aKind, aIndex, aPos, aRot);
        }
        aObj.transform.position = aPos;
        aObj.transform.rotation = aRot;
        aObj.SetActive(true);
        return aObj;
    }

    private void Unspawn(POOL_KIND aKind, int aIndex, GameObject aObj)
    {
        if (aObj == null)
        {
            return;
        }
        aObj.SetActive(false);
        List<GameObject> aFree = GetFree(aKind, aIndex);
        if (aFree == null)
        {
            // No pool of that index: the object is not reused.
            Destroy(aObj);
            return;
        }
        // An object given back twice is kept once, so two spawns never share it.
        if (!aFree.Contains(aObj))
        {
            aFree.Add(aObj);
        }
    }

    private List<GameObject> GetFree(POOL_KIND aKind, int aIndex)
    {
        List<GameObject>[] aPools = mFree[(int)aKind];
        if (aPools == null || aIndex < 0 || aIndex >= aPools.Length)
        {
            return null;
        }
        return aPools[aIndex];
    }

    /// <summary>
    /// Makes an active copy of prefab aIndex. The pool slot says what the copy is, as the callers'
    /// index arithmetic does (path type = index, decoration/brick/item type = index + 1), so the
    /// copy's component carries the type of the pool it belongs to.
    /// </summary>
    private GameObject Make(POOL_KIND aKind, int aIndex, Vector3 aPos, Quaternion aRot)
    {
        GameObject[] aPrefabs = mPrefabs[(int)aKind];
        if (aPrefabs == null || aIndex < 0 || aIndex >= aPrefabs.Length || aPrefabs[aIndex] == null)
        {
            return null;
        }
        GameObject aObj = (GameObject)Instantiate(aPrefabs[aIndex], aPos, aRot);
        aObj.SetActive(true);
        if (aKind == POOL_KIND.PATH)
        {
            Path aPath = aObj.GetComponent<Path>();
            if (aPath != null)
            {
                aPath.iPathType = aIndex;
            }
        }
        else if (aKind == POOL_KIND.PATHMORE)
        {
            PathMore aMore = aObj.GetComponent<PathMore>();
            if (aMore != null)
            {
                aMore.iType = (PathMore.TYPE)(aIndex + 1);
            }
        }
        else if (aKind == POOL_KIND.BRICK)
        {
            Brick aBrick = aObj.GetComponent<Brick>();
            if (aBrick != null)
            {
                aBrick.brickType = (Brick.BRICK_TYPE)(aIndex + 1);
            }
        }
        else
        {
            Item aItem = aObj.GetComponent<Item>();
            if (aItem != null)
            {
                aItem.itemType = (Item.ITEM_TYPE)(aIndex + 1);
            }
        }
        return aObj;
    }
}
