using UnityEngine;

/// <summary>
/// One rider of a character list: name, info, a preview model with the outline material and a mark
/// on the current rider. The screen wires the row and ButtonSel to its handlers.
/// </summary>
public class ListItemRideHuman : MonoBehaviour
{
    public int HumanTID;
    public UILabel iName;
    public UILabel iInfo;
    public GameObject iUIRunner;
    public GameObject iCurrent;
    public GameObject ButtonSel;

    public void SetItem(HumanTemplate aItem, GameObject aUIPrefab, Material aOutLine)
    {
        HumanTID = aItem.ID;
        iName.text = aItem.Name;
        iInfo.text = aItem.Info;
        NGUITools.SetActive(iCurrent, CommonData.CurrHuman == aItem.ID);

        GameObject tRole = (GameObject)Instantiate(aUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        SetMaterial(tRole, aOutLine);
        tRole.transform.parent = iUIRunner.transform;
        NGUITools.SetLayer(tRole, iUIRunner.layer);
        tRole.transform.localScale = new Vector3(1f, 1f, 1f);
        tRole.transform.localPosition = new Vector3(0f, 0f, 0f);
        tRole.transform.localEulerAngles = new Vector3(0f, 20f, 0f);
    }

    /// <summary>
    /// The outline takes the last material slot of each skinned mesh; materials returns a copy, so
    /// the array is assigned back.
    /// </summary>
    private void SetMaterial(GameObject aUI, Material aOutLine)
    {
        SkinnedMeshRenderer[] tList = aUI.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < tList.Length; i++)
        {
            Material[] tMaterials = tList[i].materials;
            if (tMaterials.Length > 0)
            {
                tMaterials[tMaterials.Length - 1] = aOutLine;
                tList[i].materials = tMaterials;
            }
        }
    }
}
