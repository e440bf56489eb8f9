/*
 * Fills a dragon detail panel. SetValue writes the name, info, level and attribute labels, spawns
 * the dragon model (and the rider, when this dragon is the current one) under UIRunner, and picks
 * a State from the dragon's lock flag. SetState shows and labels the buttons for that state, and
 * it also sets the method name that each operate button's UIButtonMessage will send, so one pair
 * of buttons serves unlock, level-up and rate-up. OpenUpdate swaps the model for the next-level
 * attribute list, and Close steps back from Update to Use or hides the panel. Each purchase
 * handler re-checks the cost, deducts it and saves, and then RefreshUI rebuilds this panel and the
 * parent's dragon list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStartZooNewDragonShow : MonoBehaviour 
{
	public UIStartZooNew            parent;
	public Dragon                   curDragon;
	public UILabel                  Name;
	public UILabel                  Info;
	public UILabel                  Level;
	public GameObject               BtnUse;
	public GameObject               BtnUpdate;
	public GameObject               BtnClose;
	public GameObject               BtnOperateLeft;
	public GameObject               BtnOperateRight;
	public UILabel[]                BA;
	public GameObject               BA_Next_Obj;
	public UILabel[]                BA_Next;
	public GameObject               UIDragonBg;
	public GameObject               UIRunner;
    /// <summary>
    /// Rider model. SetDragonUI creates it only when this dragon is CommonData.CurrDragon and
    /// attaches it under the dragon model's "daibiaoren" child.
    /// </summary>
    private GameObject              iUIRole;
    /// <summary>
    /// Dragon model instance under UIRunner. SetDragonUI destroys the previous one before spawning,
    /// so repeated calls do not pile up models.
    /// </summary>
    private GameObject              tUID;
    
    /// <summary>
    /// Selects the button set that SetState shows: UnLock for locked dragons, Use for owned ones,
    /// and Update while the upgrade view opened by OpenUpdate is up.
    /// </summary>
    public enum State
    { 
        UnLock = 0,
        Use = 1,
        Update = 2,
    }
	/// <summary>
	/// Close reads this to decide whether to leave the panel or return from Update to Use.
	/// </summary>
	public State iState;

	//============================================================
	void Start()
	{
	}
	//============================================================
	void Update()
	{
	}
    //============================================================
    public void SetValue(UIStartZooNew aP,Dragon aDragon )
    {
        parent      = aP;
        curDragon   = aDragon;

        // Both label arrays are cleared first, so labels beyond the new attribute count keep no
        // text from a dragon shown earlier.
        for( int i = 0; i < BA.Length; i++ )
        {
            BA[i].text = string.Empty;
        }
        for( int i = 0; i < BA_Next.Length; i++ )
        {
            BA_Next[i].text = string.Empty;
        }

        // NGUI color markup: the color code for the dragon's rate opens the color and [-] closes
        // it.
        Name.text   = "[" + ConstData.RateColor[aDragon.RateID] + "]" 
                    + aDragon.DT.Name + "[-]";
        Info.text   = aDragon.DT.Info;
        // Builds local text 18, then the current level, a slash, the MaxLevel of the current rate,
        // then local text 16. For example, level 3 at a rate with MaxLevel 10 reads "...3/10...".
        Level.text  = ConstData.GetLocalNewString(18)
                    + aDragon.Level + "/"
                    + aDragon.DT.Rate[ aDragon.RateID ].MaxLevel
                    + ConstData.GetLocalNewString(16);

        // Attributes are described against the zoo template's BAG, with an empty BaseAttribute as
        // the comparison base. Each entry fills one label, so the entry count must not exceed
        // BA.Length.
        List<BaseAttribute.BADesShow> BADes = aDragon.BA.GetBADesShow( CommonData.GetZooTemplate().BAG,new BaseAttribute() );
        for( int i = 0; i < BADes.Count; i++ )
        {
            BaseAttribute.BADesShow aDes = BADes[i];
            string bstr  = string.Empty;
            // Positive values get an explicit plus sign, while zero and negative values print as
            // they are. For example, 12.4 shows "+12%" and -5 shows "-5%".
            if( aDes.count > 0 )
            {
                bstr += ConstData.BAName.GetBAName( aDes.name ) + " [99FF66]+" + aDes.count.ToString( "F0" ) + "%[-]";
            }
            else
            {
                bstr += ConstData.BAName.GetBAName( aDes.name ) + " [99FF66]" + aDes.count.ToString( "F0" ) + "%[-]";
            }
            NGUITools.SetActive( BA[i].gameObject,true );
            BA[i].text = bstr;
        }
        // Hides the labels this dragon does not use.
        for( int i = BADes.Count; i < BA.Length; i++ )
        {
            NGUITools.SetActive( BA[i].gameObject,false );
        }

        // Starts in the normal view, with the next-level list hidden and the model area shown.
        NGUITools.SetActive( BA_Next_Obj,false );
        NGUITools.SetActive( UIRunner   ,true );

        SetDragonUI();

        // Locked dragons get the unlock buttons and owned ones get the Use buttons.
        if( aDragon.IsLock )
        {
            SetState( State.UnLock );
        }
        else
        {
            SetState( State.Use );
        }
    }
    //============================================================
    private void SetDragonUI()
    {
        NGUITools.SetActive( UIDragonBg,true );

        if( tUID != null )
        {
            GameObject.Destroy( tUID );
        }
        // The prefab is chosen by the template ID, so DragonPrefab needs an entry at every DT.ID.
        tUID = (GameObject)GameObject.Instantiate( StartController.Controller().DragonPrefab[curDragon.DT.ID],
                                                   new Vector3(0f,0f,0f),Quaternion.identity );
		// For every skinned mesh, the last material slot is replaced with the outline material.
		// Reading .materials returns a copy of the array, so the array must be assigned back for
		// the change to take effect.
		SkinnedMeshRenderer[] tAllSkinnedMeshRenderer = tUID.GetComponentsInChildren<SkinnedMeshRenderer>();
        for( int i = 0; i < tAllSkinnedMeshRenderer.Length; i ++ )
        {
			Material[] AllMaterials = tAllSkinnedMeshRenderer[i].GetComponentInChildren<SkinnedMeshRenderer>().materials;
            AllMaterials[AllMaterials.Length - 1] = StartController.Controller().mNGUIOutLine;
			tAllSkinnedMeshRenderer[i].GetComponentInChildren<SkinnedMeshRenderer>().materials = AllMaterials;
        }
        
        // The model is parented under UIRunner and takes its layer, so the camera that draws that
        // layer renders it. Its local transform is then reset to the runner's origin.
        tUID.transform.parent 		= UIRunner.transform;
		NGUITools.SetLayer        	( tUID,UIRunner.layer);
        tUID.transform.localScale   = new Vector3(1.0f, 1.0f, 1.0f);
        tUID.transform.localPosition= new Vector3(0.0f, 0.0f, 0.0f);
        tUID.transform.localRotation= Quaternion.identity;
                
        // An earlier rider is removed whether or not a new one is created below.
        if( iUIRole != null )
        {
            GameObject.Destroy( iUIRole );
        }

        // The rider appears only for the dragon currently selected as the mount.
        if(CommonData.CurrDragon == curDragon.UUID)
        {
	        iUIRole	= (GameObject)GameObject.Instantiate( StartController.Controller().HumanPrefab[CommonData.CurrHuman],
	                                                      new Vector3(0f,0f,0f),Quaternion.identity );
	        iUIRole.transform.parent       = UIRunner.transform;
	        iUIRole.transform.localScale   = new Vector3(1.0f, 1.0f, 1.0f);
			SkinnedMeshRenderer[] tAll     = iUIRole.GetComponentsInChildren<SkinnedMeshRenderer>();
	        for( int i = 0; i < tAll.Length; i ++ )
	        {
				Material[] AllMaterials = tAll[i].GetComponentInChildren<SkinnedMeshRenderer>().materials;
	            AllMaterials[AllMaterials.Length - 1] = StartController.Controller().mNGUIOutLine;
				tAll[i].GetComponentInChildren<SkinnedMeshRenderer>().materials = AllMaterials;
	        }
			NGUITools.SetLayer        	( iUIRole,UIRunner.layer);
		}
		
		// Seats the rider on the model's "daibiaoren" child, offset -0.2 on z and turned 90
		// degrees on x, and plays its Ride animation.
		if( iUIRole != null )
		{
	        iUIRole.transform.parent		= CommonData.FindInChild( tUID,"daibiaoren" );
	        iUIRole.transform.localPosition	= new Vector3(0.0f,0.0f,-0.2f);
	        iUIRole.transform.localEulerAngles=new Vector3(90.0f,0.0f,0.0f);
	        iUIRole.animation.Play("Ride");
		}
    }
    //============================================================
    private void SetState( State aState )
    {
        iState = aState;
        // ResetButton hides every button first, so each branch below only turns on what it needs.
        ResetButton();

        if( iState == State.UnLock )
        {
            NGUITools.SetActive( BtnOperateLeft,true );
            NGUITools.SetActive( BtnOperateRight,true );
            // UnLock[0] is the egg-fragment price and UnLock[1] is the cash price. When the player
            // is short, the button is disabled and the price is wrapped in red markup.
            if( CommonData.EggFragments() < curDragon.DT.UnLock[0] )
            {
                BtnOperateLeft.GetComponent<UIButton>().isEnabled = false;
				BtnOperateLeft.GetComponentInChildren<UILabel>().text 
					= ConstData.GetLocalNewString(20) + ConstData.GetLocalNewString(19) + "[FF3333]" + curDragon.DT.UnLock[0] + "[-]";;
            }
            else
            {
                BtnOperateLeft.GetComponent<UIButton>().isEnabled = true;
				BtnOperateLeft.GetComponentInChildren<UILabel>().text 
                	= ConstData.GetLocalNewString(20) + ConstData.GetLocalNewString(19) + curDragon.DT.UnLock[0];
            }
			// On click, UIButtonMessage calls the method with this name, which is how UnLockByEgg
			// and the other private handlers are reached.
			BtnOperateLeft.GetComponent<UIButtonMessage>().functionName = "UnLockByEgg";

            if( CommonData.Cash() < curDragon.DT.UnLock[1] )
            {
                BtnOperateRight.GetComponent<UIButton>().isEnabled = false;
				BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(20) + ConstData.GetLocalNewString(19) + "[FF3333]" + curDragon.DT.UnLock[1] + "[-]";
            }
            else
            {
                BtnOperateRight.GetComponent<UIButton>().isEnabled = true;
				BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(20) + ConstData.GetLocalNewString(19) + curDragon.DT.UnLock[1];
            }
            BtnOperateRight.GetComponent<UIButtonMessage>().functionName = "UnLockByCash";
        }
        else if( iState == State.Use )
        {
            // The upgrade button shows only while Level is below LevelNeed.Count-1. For example,
            // with 5 cost rows it shows up to level 3.
            if( curDragon.Level < curDragon.DT.LevelNeed.Count-1 )
            {
                NGUITools.SetActive( BtnUpdate,true );
            }
            NGUITools.SetActive( BtnUse ,true );
            // The label switches between local strings 23 and 24, depending on whether this dragon
            // is the current mount, which UseDragon toggles.
            if( CommonData.CurrDragon != curDragon.UUID )
            {
                BtnUse.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(23);
            }
            else
            {
                BtnUse.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(24);
            }
        }
        else if( iState == State.Update )
        {
            NGUITools.SetActive( BtnOperateLeft,true );
            NGUITools.SetActive( BtnOperateRight,true );

            // There are three cases. Below the rate's MaxLevel, the buttons buy a level with money
            // or cash from LevelNeed[Level]. At MaxLevel with a higher rate available, they raise
            // the rate using the next rate's Need. At the cap of the last rate, both buttons are
            // hidden.
            if( curDragon.Level < curDragon.DT.Rate[ curDragon.RateID ].MaxLevel )
            {
                if( CommonData.Money() < curDragon.DT.LevelNeed[curDragon.Level][0] )
                {
                    BtnOperateLeft.GetComponent<UIButton>().isEnabled = false;
					BtnOperateLeft.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(21) + ConstData.GetLocalNewString(19) + "[FF3333]" + curDragon.DT.LevelNeed[curDragon.Level][0] + "[-]";
				}
                else
                {
                    BtnOperateLeft.GetComponent<UIButton>().isEnabled = true;
					BtnOperateLeft.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(21) + ConstData.GetLocalNewString(19) + curDragon.DT.LevelNeed[curDragon.Level][0];
				}
				BtnOperateLeft.GetComponent<UIButtonMessage>().functionName = "UpdateByMoney";

                if( CommonData.Cash() < curDragon.DT.LevelNeed[curDragon.Level][1] )
                {
                    BtnOperateRight.GetComponent<UIButton>().isEnabled = false;
					BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(21) + ConstData.GetLocalNewString(19) + "[FF3333]" + curDragon.DT.LevelNeed[curDragon.Level][1] + "[-]";
				}
                else
                {
                    BtnOperateRight.GetComponent<UIButton>().isEnabled = true;
					BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(21) + ConstData.GetLocalNewString(19) + curDragon.DT.LevelNeed[curDragon.Level][1];
				}
                BtnOperateRight.GetComponent<UIButtonMessage>().functionName = "UpdateByCash";
            }
            else if( curDragon.RateID < curDragon.DT.Rate.Length-1 )
            {
                if( CommonData.EggFragments() < curDragon.DT.Rate[ curDragon.RateID+1 ].Need[0] )
                {
                    BtnOperateLeft.GetComponent<UIButton>().isEnabled = false;
					BtnOperateLeft.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(22) + ConstData.GetLocalNewString(19) + "[FF3333]" + curDragon.DT.Rate[ curDragon.RateID+1 ].Need[0] + "[-]";
				}
                else
                {
                    BtnOperateLeft.GetComponent<UIButton>().isEnabled = true;
					BtnOperateLeft.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(22) + ConstData.GetLocalNewString(19) + curDragon.DT.Rate[ curDragon.RateID+1 ].Need[0];
				}
				BtnOperateLeft.GetComponent<UIButtonMessage>().functionName = "RateByEgg";

                if( CommonData.Cash() < curDragon.DT.Rate[ curDragon.RateID+1 ].Need[1] )
                {
                    BtnOperateRight.GetComponent<UIButton>().isEnabled = false;
					BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(22) + ConstData.GetLocalNewString(19) + "[FF3333]"+ curDragon.DT.Rate[ curDragon.RateID+1 ].Need[1] + "[-]";
				}
                else
                {
                    BtnOperateRight.GetComponent<UIButton>().isEnabled = true;
					BtnOperateRight.GetComponentInChildren<UILabel>().text = ConstData.GetLocalNewString(22) + ConstData.GetLocalNewString(19) + curDragon.DT.Rate[ curDragon.RateID+1 ].Need[1];
				}
                BtnOperateRight.GetComponent<UIButtonMessage>().functionName = "RateByCash";
            }
            else
            {
                NGUITools.SetActive( BtnOperateLeft ,false );
                NGUITools.SetActive( BtnOperateRight,false );
            }
        }
    }
    //============================================================
    private void ResetButton()
    {
        NGUITools.SetActive( BtnUse   ,false );
        NGUITools.SetActive( BtnUpdate,false );
        // Close stays visible in every state.
        NGUITools.SetActive( BtnClose ,true  );
        NGUITools.SetActive( BtnOperateLeft ,false );
        NGUITools.SetActive( BtnOperateRight,false );
    }
    //============================================================
    public void OpenUpdate()
    {
        // Hides the model area and shows the next-level attributes in its place.
        NGUITools.SetActive( UIRunner   ,false );
        NGUITools.SetActive( BA_Next_Obj,true  );

        // Uses the same formatting as SetValue, but reads BA_Next into the BA_Next labels.
        List<BaseAttribute.BADesShow> BADes = curDragon.BA_Next.GetBADesShow( CommonData.GetZooTemplate().BAG ,new BaseAttribute() );
        for( int i = 0; i < BADes.Count; i++ )
        {
            BaseAttribute.BADesShow aDes = BADes[i];
            string bstr  = string.Empty;
            if( aDes.count > 0 )
            {
                bstr += ConstData.BAName.GetBAName( aDes.name ) + " [99FF66]+" + aDes.count.ToString( "F0" ) + "%[-]";
            }
            else
            {
                bstr += ConstData.BAName.GetBAName( aDes.name ) + " [99FF66]" + aDes.count.ToString( "F0" ) + "%[-]";
            }
            NGUITools.SetActive( BA_Next[i].gameObject,true );
            BA_Next[i].text = bstr;
        }
        for( int i = BADes.Count; i < BA_Next.Length; i++ )
        {
            NGUITools.SetActive( BA_Next[i].gameObject,false );
        }

        SetState( State.Update );
    }
    //============================================================
    public void Close()
    {
        // From UnLock or Use, this hides the panel and sets the parent's curDragonUUID to -1. From
        // Update, it restores the model view and returns to Use.
        if( iState == State.UnLock || iState == State.Use )
        {
            NGUITools.SetActive( gameObject,false );
            parent.curDragonUUID = -1;
        }
        else if( iState == State.Update )
        {
            NGUITools.SetActive( UIRunner   ,true  );
            // Respawns the model and rider under the re-shown UIRunner.
            SetDragonUI();
            NGUITools.SetActive( BA_Next_Obj,false );

            SetState( State.Use );
        }
    }
    //============================================================
    public void UseDragon()
    {
        // Acts as a toggle. A dragon that is not current becomes current, and choosing the current
        // one again clears the selection to -1. The model is then rebuilt so the rider appears or
        // disappears.
        if( CommonData.CurrDragon != curDragon.UUID )
        {
            CommonData.CurrDragon = curDragon.UUID;
        }
        else if( CommonData.CurrDragon == curDragon.UUID )
        {
            CommonData.CurrDragon = -1;
        }
        SetDragonUI();
        
        SetState( State.Use );
    }
    //============================================================
    void UnLockByEgg()
    {
        // The price is checked again here, because the handler runs by message name. On success it
        // deducts fragments, unlocks and saves. RefreshUI then redraws this panel, which lands in
        // Use because IsLock is now false.
        if( CommonData.EggFragments() >= curDragon.DT.UnLock[0] )
        {
            CommonData.SetEggFragments( CommonData.EggFragments() - curDragon.DT.UnLock[0] );
            curDragon.IsLock = false;
            CommonData.Save();

            RefreshUI();

            // Spawns the zoo-scene object for the newly owned dragon.
            StartController.Controller().iUI.iUIZoo.AddDragon( curDragon );
        }
    }
    //============================================================
    void UnLockByCash()
    {
        // Works like UnLockByEgg, but pays the cash price UnLock[1].
        if( CommonData.Cash() >= curDragon.DT.UnLock[1] )
        {
            CommonData.SetCash( CommonData.Cash() - curDragon.DT.UnLock[1] );
            curDragon.IsLock = false;
            CommonData.Save();

            RefreshUI();

            StartController.Controller().iUI.iUIZoo.AddDragon( curDragon );
        }
    }
    //============================================================
    void UpdateByMoney()
    {
        // The price is read at the current Level before LevelUp, so the row charged is the same
        // row the button showed.
        if( CommonData.Money() >= curDragon.DT.LevelNeed[curDragon.Level][0] )
        {
            CommonData.SetMoney( CommonData.Money() - curDragon.DT.LevelNeed[curDragon.Level][0] );
            curDragon.LevelUp();
            CommonData.Save();

            // RefreshUI puts the panel back in Use through SetValue. OpenUpdate then re-enters
            // Update if cost rows remain, so the player can keep upgrading.
            RefreshUI();

            if( curDragon.Level < curDragon.DT.LevelNeed.Count-1 )
            {
                OpenUpdate();
            }
        }
    }
    //============================================================
    void UpdateByCash()
    {
        // Works like UpdateByMoney, but pays LevelNeed[Level][1] in cash.
        if( CommonData.Cash() >= curDragon.DT.LevelNeed[curDragon.Level][1] )
        {
            CommonData.SetCash( CommonData.Cash() - curDragon.DT.LevelNeed[curDragon.Level][1] );
            curDragon.LevelUp();
            CommonData.Save();

            RefreshUI();

            if( curDragon.Level < curDragon.DT.LevelNeed.Count-1 )
            {
                OpenUpdate();
            }
        }
    }
    //============================================================
    void RateByEgg()
    {
        // Pays the next rate's Need[0] in egg fragments and calls the same LevelUp as the level
        // purchases. Unlike the level handlers, it then reopens the upgrade view unconditionally.
        if( CommonData.EggFragments() >= curDragon.DT.Rate[ curDragon.RateID + 1 ].Need[0] )
        {
            CommonData.SetEggFragments( CommonData.EggFragments() - curDragon.DT.Rate[ curDragon.RateID + 1 ].Need[0] );
            curDragon.LevelUp();
			CommonData.Save();

			RefreshUI();
				
			OpenUpdate();
		}
	}
    //============================================================
    void RateByCash()
    {
        // Works like RateByEgg, but pays the next rate's Need[1] in cash.
        if( CommonData.Cash() >= curDragon.DT.Rate[ curDragon.RateID + 1 ].Need[1] )
        {
            CommonData.SetCash( CommonData.Cash() - curDragon.DT.Rate[ curDragon.RateID + 1 ].Need[1] );
            curDragon.LevelUp();
            CommonData.Save();

            RefreshUI();
				
            OpenUpdate();
        }
    }
    //============================================================
    private void RefreshUI()
    {
        // SetValue re-reads the dragon and resets the state. The parent's dragon list is then
        // refreshed, and its UITable is flagged to reposition on its next update.
        SetValue( parent,curDragon );
        parent.iUIDragonList.GetComponent<UIStartZooDragon>().Refresh();
        parent.iUIDragonList.GetComponent<UIStartZooDragon>().iList.GetComponent<UITable>().repositionNow = true;
    }
}
