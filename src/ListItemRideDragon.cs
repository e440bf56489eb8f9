using UnityEngine;

/// <summary>
/// One grown mount of the old ride screen: name in its rate colour, level, a preview model with the
/// outline material and a mark on the current mount. The screen wires ButtonSel to SelectDragon.
/// </summary>
public class ListItemRideDragon : MonoBehaviour
{
    public int UUID;
    public UILabel iName;
    public UILabel iLevel;
    public GameObject iUIRunner;
    public GameObject iCurrent;
    public GameObject ButtonSel;

    public void SetItem(Dragon aItem, GameObject aUIPrefab, Material aOutLine)
    {
        UUID = aItem.UUID;
        iName.text = "[" + ConstData.RateColor[aItem.RateID] + "]" + aItem.DT.Name + "[-]";
        iLevel.text = "Lv." + aItem.Level;
        NGUITools.SetActive(iCurrent, CommonData.CurrDragon == aItem.UUID);

        GameObject tDragon = (GameObject)Instantiate(aUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        SetMaterial(tDragon, aOutLine);
        tDragon.transform.parent = iUIRunner.transform;
        NGUITools.SetLayer(tDragon, iUIRunner.layer);
        tDragon.transform.localScale = new Vector3(1f, 1f, 1f);
        tDragon.transform.localPosition = new Vector3(0f, 0f, 0f);
        tDragon.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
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
