using UnityEngine;

/// <summary>
/// Base of the rows with a preview model (ListItemRideDragon, ListItemRideHuman): the name, the mark
/// on the current one and the model under iUIRunner with the outline material. The screen wires the
/// row and ButtonSel to its handlers.
/// </summary>
public class ListItemRide : MonoBehaviour
{
    public UILabel iName;
    public GameObject iUIRunner;
    public GameObject iCurrent;
    public GameObject ButtonSel;

    /// <summary>
    /// Puts a copy of aUIPrefab under iUIRunner, turned aAngleY about the vertical. The outline takes
    /// the last material slot of each skinned mesh; materials returns a copy, so the array is
    /// assigned back.
    /// </summary>
    protected void ShowModel(GameObject aUIPrefab, Material aOutLine, float aAngleY)
    {
        GameObject tModel = (GameObject)Instantiate(aUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        SkinnedMeshRenderer[] tList = tModel.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < tList.Length; i++)
        {
            Material[] tMaterials = tList[i].materials;
            if (tMaterials.Length > 0)
            {
                tMaterials[tMaterials.Length - 1] = aOutLine;
                tList[i].materials = tMaterials;
            }
        }
        tModel.transform.parent = iUIRunner.transform;
        NGUITools.SetLayer(tModel, iUIRunner.layer);
        tModel.transform.localScale = new Vector3(1f, 1f, 1f);
        tModel.transform.localPosition = new Vector3(0f, 0f, 0f);
        tModel.transform.localEulerAngles = new Vector3(0f, aAngleY, 0f);
    }
}
