/*
 * Fills the result panel for a dragon upgrade. It shows a title, a line naming the new dragon in
 * its rate color with its sex text, a fresh model of the new dragon under UIDragon, the old and
 * new level, and one label per attribute with old value, new value and the signed change. Each
 * call destroys the model instance left by the previous call.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStartZooUpdateResult : MonoBehaviour 
{
	public UILabel                  Title;
	public UILabel                  Info;
	public GameObject               UIDragon;
	public UILabel                  Level;
	public UILabel[]                BA;
	public UILabel                  NoBA;
    private GameObject				tUI;

	//============================================================
	void Start()
	{
	}
	//============================================================
	void Update()
	{
	}
	//============================================================
	public void SetValue( Dragon OD,BaseAttribute OBA,Dragon ND )
    {
		Title.text = ConstData.GetLocalString(100);

        // The color index comes from looking up ND.Rate in the template, not from a stored rate
        // ID.
        int    RateID = ND.DT.GetRateID( ND.Rate );
        string status = "[" + ConstData.RateColor[RateID] + "]" + ND.DT.Name + "[-]";
		string sex    = ConstData.GetLocalString(ConstData.DragonSex[ND.Sex]);
		Info.text = ConstData.GetLocalString(101) + status + sex + ConstData.GetLocalString(102);


        if( tUI != null )
        {
            GameObject.Destroy( tUI );
        }
        tUI = (GameObject)GameObject.Instantiate( StartController.Controller().DragonPrefab[ND.DT.ID],
                                                       new Vector3(0f,0f,0f),Quaternion.identity );
		SkinnedMeshRenderer[] tAllSkinnedMeshRenderer = tUI.GetComponentsInChildren<SkinnedMeshRenderer>();
		for( int i = 0; i < tAllSkinnedMeshRenderer.Length; i ++ )
		{
			Material[] AllMaterials = tAllSkinnedMeshRenderer[i].GetComponentInChildren<SkinnedMeshRenderer>().materials;
			AllMaterials[AllMaterials.Length - 1] = StartController.Controller().mNGUIOutLine;
			tAllSkinnedMeshRenderer[i].GetComponentInChildren<SkinnedMeshRenderer>().materials = AllMaterials;
		}
        
        tUI.transform.parent 		= UIDragon.transform;
        NGUITools.SetLayer        	( tUI ,UIDragon.layer);
        tUI.transform.localScale   	= new Vector3(1.0f, 1.0f, 1.0f);
        tUI.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
        tUI.transform.localRotation	= Quaternion.identity;

		Level.text = "Lv" + OD.Level + "->Lv" + ND.Level;


        // New attributes are compared against OBA, and OBA is also listed against itself to get
        // the old values. The two lists are paired by index, so they must come back in the same
        // order and length.
        List<BaseAttribute.BADesShow> AllList = ND.BA.GetBADesShow(CommonData.GetZooTemplate().BAG, OBA);
        List<BaseAttribute.BADesShow> AllOldList = OBA.GetBADesShow(CommonData.GetZooTemplate().BAG, OBA);
		for (int i = 0 ; i < AllList.Count ; i ++)
        {
            BaseAttribute.BADesShow aDes = AllList[i];
            string Baddstr  = string.Empty;
            // The text is the name, the old value, an arrow and the new value. For example, old 10
            // and new 15 give "+10->15".
            if( AllOldList[i].count > 0 )
            {
                Baddstr += ConstData.BAName.GetBAName( aDes.name ) + " +" + AllOldList[i].count.ToString( "F0" );
            }
            else
            {
                Baddstr += ConstData.BAName.GetBAName( aDes.name ) + " " + AllOldList[i].count.ToString( "F0" );
            }
            Baddstr += "->" + aDes.count.ToString( "F0" );
            // The color depends on both the sign of the change and aDes.plus. A positive change is
            // green when plus is true and red otherwise. A zero or negative change is colored the
            // other way round.
            if( aDes.compare > 0 )
            {
                if( aDes.plus )
                {
                    Baddstr += " [99FF66](+" + aDes.compare.ToString( "F0" ) + ")[-]";
                }
                else
                {
                    Baddstr += " [FF3333](+" +aDes.compare.ToString( "F0" ) + ")[-]";
                }
            }
            else
            {
                if( aDes.plus )
                {
                    Baddstr += " [FF3333](" +aDes.compare.ToString( "F0" ) + ")[-]";
                }
                else
                {
                    Baddstr += " [99FF66](" +aDes.compare.ToString( "F0" ) + ")[-]";
                }
            }
            NGUITools.SetActive( BA[i].gameObject,true );
            BA[i].text = Baddstr;
        }
		for(int i = AllList.Count ; i < BA.Length ; i ++)
		{
            NGUITools.SetActive( BA[i].gameObject,false );
		}
        // With no attributes at all, NoBA shows local string 41 instead.
        if( AllList.Count <= 0 )
        {
            NGUITools.SetActive( NoBA.gameObject,true );
			NoBA.text = ConstData.GetLocalString(41);
		}
		else
		{
            NGUITools.SetActive( NoBA.gameObject,false );
		}
	}
	//============================================================
	public void CloseResult()
	{
        NGUITools.SetActive( gameObject,false );
	}
}
