/*
 * Runs the weapon selection screen: it shows a scrollable list of eleven weapons in the locked,
 * buyable or purchased state saved in PlayerPrefs, lets the player buy them with saved money, and
 * equips up to four into slot buttons whose names are saved as slot1..slot4 before the game loads.
 * Awake builds the list from the saved status, and Start restores equipped icons, wires list items
 * to the SelectN methods by name and places the cursors. Update drives everything from joystick or
 * keyboard through mode flags: bIsUnload chooses the list or the equip row, bIsWindow routes input
 * to an open pop-up, and bIsPlayGame marks the play button.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponScene : MonoBehaviour 
{
    /// <summary>
    /// Played in Awake, faded out by LoadGame, and its component destroyed by BackToMenu before the
    /// menu scene loads.
    /// </summary>
    public Music music;
    public AudioSource equipAudio;
    /// <summary>
    /// Whatever the inspector assigns here is replaced in Start by the AudioSource on the object
    /// named "BuySound".
    /// </summary>
    public AudioSource buyAudio; 
    
    [HideInInspector]
    public Transform thisTransform;
    
    /// <summary>
    /// Each child holds one MeshRenderer named after a weapon; selectedWeaponNotice enables only
    /// the renderer whose name matches.
    /// </summary>
    public Transform weaponNoticeTransform;
    
    private Vector3 defaultPosition;
    private int currentTab;

    //gui objects
    public Animation layoutAnimation;
    public Animation tabAnimation;
    public UIScrollList scrollList;
    
    [HideInInspector]
    public int selectedWeapon;
    
    //stats
    public Animation statAnimation;
    public Animation statAnimation2;
    public SkinnedMeshRenderer statMesh;
    public SkinnedMeshRenderer statMesh2;
    /// <summary>
    /// Indexed by the selectWeaponN_Power values from DataSettings, so each such value must be
    /// below this array's length; speedTextures works the same way with the _Speed values.
    /// </summary>
    public Texture2D[] powerTextures;
    public Texture2D[] speedTextures;

    /// <summary>
    /// Indexed by weapon index 0..10, like normalItems; IsBuyWeapon takes
    /// purchasedItems[index].item.gameObject to rebuild a row after a purchase.
    /// </summary>
    public PrefabListItem[] purchasedItems;
    public PrefabListItem[] normalItems;
    /// <summary>
    /// One shared prefab used for every index whose saved status is 0.
    /// </summary>
    public PrefabListItem lockedItem;
    
    public UIManager manager;

    public MeshRenderer playerGameMesh;
    /// <summary>
    /// Anchors for the four equip slots. An equipped icon is child 0 of its anchor, and code reads
    /// button1..buttonN for N = totalWeaponsSelected, so slots are expected to be filled from
    /// button1 with no gaps.
    /// </summary>
    public Transform button1;
    public Transform button2;
    public Transform button3;
    public Transform button4; 
    private int level;

    /// <summary>
    /// UpdateMoneyDisplay always puts the leading digit of money on digit5 and fills toward digit1;
    /// digits a shorter number does not need revert to their static frame.
    /// </summary>
    public PackedSprite digit1;
    public PackedSprite digit2;
    public PackedSprite digit3;
    public PackedSprite digit4;
    public PackedSprite digit5;

    /// <summary>
    /// Count of filled equip slots, 0..4; raised by Start, LoadScene and EquipWeapon and lowered by
    /// each UnequipN.
    /// </summary>
    private int totalWeaponsSelected;
    
    private int money;

    private int[] equippedItems;
    /// <summary>
    /// One entry per weapon index from the "weaponN" keys: 0 locked, 1 buyable, 2 purchased.
    /// BuyWeapon only acts on 1 and EquipWeapon only on 2.
    /// </summary>
    private int[] itemStatus;
    
    private Transform mask;
    [HideInInspector]
    public bool bIsWindow ;
    [HideInInspector]
    public bool bIsMaxWindow;
    [HideInInspector]
    public bool bIsNewbieGuide;
    
    /// <summary>
    /// Highlight over the selected equip slot; SetflashButton moves it along x only.
    /// </summary>
    private Transform flashButton;
    private PackedSprite flashButtonScript;
    
    /// <summary>
    /// Cursor shown beside the selected list entry while focus is on the list.
    /// </summary>
    private Transform ActiveButton;
    private PackedSprite ActiveButtonScript;

    /// <summary>
    /// Found on "Main Camera" in Start; told about purchases and scene loads when present.
    /// </summary>
    private WeaponScenePlayer2 m_WeaponScenePlayer2;

    public Transform IsBuyTips;
    public Transform NotenoughTips;
    public Transform MaxTips;
    public MeshRenderer FlashButtonMesh;
    
	public MeshRenderer quxiaoMesh;
	public MeshRenderer nocanbuyMesh;
	public MeshRenderer buyMesh;

    /// <summary>
    /// Looked up in Start on the object named "DataSettings" unless already assigned; supplies the
    /// power and speed indices used by every SelectN.
    /// </summary>
    private DataSettings m_DataSettings;

    private UIStateToggleBtn buttonScript2;
    private UIStateToggleBtn buttonScript1; 
    private UIStateToggleBtn buttonScript3; 
    private UIStateToggleBtn buttonScript4;

    /// <summary>
    /// When OptionIndex equals this value, confirm in list mode starts the game instead of buying
    /// or equipping.
    /// </summary>
    private int OptionIndexAll = 12;
    /// <summary>
    /// Input debounce timer in seconds. Each handled move or confirm sets it to 0.3, and Update
    /// counts it down, so a held key or stick repeats about three times a second.
    /// </summary>
    private float m_fChangeKeydown;
    /// <summary>
    /// Cursor on the weapon list, kept in step with scrollList's selected item by Select.
    /// </summary>
    private int OptionIndex;
    /// <summary>
    /// True while focus is on the equip row, false while it is on the weapon list; it starts true,
    /// so the screen opens on the equip row.
    /// </summary>
    private bool bIsUnload = true;
    /// <summary>
    /// True while the play button is highlighted instead of an equip slot; confirm then loads the
    /// game.
    /// </summary>
    public bool bIsPlayGame;
    /// <summary>
    /// SetUnloadWeapon compares the slot cursor with this value to pick the fourth slot.
    /// </summary>
    private int unloadOptionIndexAll = 3;
    /// <summary>
    /// Slot cursor, normally 0..3; it can reach -1 after removing the first slot, which leaves the
    /// highlight in place until SetUnloadWeapon maps it back to 0.
    /// </summary>
    private int unloadOptionIndex;
    /// <summary>
    /// Choice inside the buy pop-up: 0 confirms the purchase, 1 cancels.
    /// </summary>
    private int buyOptionIndex;
    /// <summary>
    /// Player 1 left stick, read every frame; left needs x exactly -1 while right accepts x from
    /// 0.8 to 1, and up and down follow the same pattern on y.
    /// </summary>
    private Vector2 p1LeftAxis = Vector2.zero;
    public int bIsPlayer2;

    private bool bIsDown = true;
    private float disWindowTime;

    /// <summary>
    /// Cached by SetUnloadWeapon from the slot children; a cached script can belong to an icon that
    /// has since moved, which is why its methodToInvoke is checked before use.
    /// </summary>
    private UIStateToggleBtn buttonScript01;
    private UIStateToggleBtn buttonScript02;
    private UIStateToggleBtn buttonScript03;
    private UIStateToggleBtn buttonScript04;
    /// <summary>
    /// Last found "Scroll List/Mover", the parent of the instantiated list items.
    /// </summary>
    private Transform ActiveTransform;
    /// <summary>
    /// Prefab name of the selected weapon, set by each SelectN and used by SetActiveButton to find
    /// the list item.
    /// </summary>
    private string SelectedWeaponName = string.Empty;

    public virtual void Awake() 
    {
        // The UIManager is switched on only one second after the scene starts, so UI presses
        // during that first second are not handled.
        StartCoroutine(EnableControl());
        music.Play();
        level = PlayerPrefs.GetInt("level");
        // Entry i comes from the key "weapon" + i; a key never saved reads as 0 from
        // PlayerPrefs.GetInt, so an unknown weapon starts locked.
        itemStatus = new int[] 
        {
            PlayerPrefs.GetInt("weapon0"),
            PlayerPrefs.GetInt("weapon1"),
            PlayerPrefs.GetInt("weapon2"),
            PlayerPrefs.GetInt("weapon3"),
            PlayerPrefs.GetInt("weapon4"),
            PlayerPrefs.GetInt("weapon5"),
            PlayerPrefs.GetInt("weapon6"),
            PlayerPrefs.GetInt("weapon7"), 
            PlayerPrefs.GetInt("weapon8"), 
            PlayerPrefs.GetInt("weapon9"), 
            PlayerPrefs.GetInt("weapon10"),
        };

        // Eleven prefab entries, one per itemStatus entry; a status other than 0, 1 or 2 leaves
        // its entry null.
        scrollList.prefabItems = new PrefabListItem[11];
        

        for (int i = 0; i < itemStatus.Length; i++) 
        {
            if (itemStatus[i] == 0) 
            {
                scrollList.prefabItems[i] = lockedItem;
            } else if (itemStatus[i] == 1) 
            {
                scrollList.prefabItems[i] = normalItems[i];
            } else if (itemStatus[i] == 2) 
            {
                scrollList.prefabItems[i] = purchasedItems[i];
            }
        }
        
        // On the first visit the flag is stored and the guide object stays; on every later visit
        // the "NewbieGuide" object under the scroll list is destroyed.
        if (PlayerPrefs.GetInt("weapons_tutorial") == 0) 
        {
            PlayerPrefs.SetInt("weapons_tutorial", 1);
        } else 
        {
            Object.Destroy(GameObject.Find("Scroll List/NewbieGuide"));
        }


    }



    /// <summary>
    /// Coroutine started from Awake; waits one second of scaled time before enabling the UIManager.
    /// </summary>
    public virtual IEnumerator EnableControl()
    {
        yield return new WaitForSeconds(1);
        this.manager.enabled = true;
    }

    public virtual void Start() 
    {
        // Found by object name, so a scene without "BuySound" makes this line throw.
        buyAudio =  (AudioSource)GameObject.Find("BuySound").GetComponent(typeof(AudioSource));

        if (!m_DataSettings) 
            m_DataSettings = (DataSettings)GameObject.Find("DataSettings").transform.GetComponent(typeof(DataSettings));

        m_WeaponScenePlayer2 = (WeaponScenePlayer2)GameObject.Find("Main Camera").GetComponent(typeof(WeaponScenePlayer2));

        //get transform component
        thisTransform = gameObject.transform;

        //save default position
        defaultPosition = thisTransform.position;

        //set default tab 
        currentTab = 0;
		
        // Starts the first stat animation once; the SelectN methods restart it on each selection.
        statAnimation.Play();

        // Mask object that DismissCaution later moves.
        mask = GameObject.Find("Color Mask").transform;
        
        // Money is cached here and written back to PlayerPrefs only when IsBuyWeapon spends it.
        money = PlayerPrefs.GetInt("money");
        
        //set scroll event for each item in the scroll list
        for (int i = 0; i < this.scrollList.Count; i++) 
        {
            // Each list button calls back into this object by method name, so item i needs a
            // public method named "Select" + i; there are SelectN methods for 0 to 10.
            UIListItem item = (UIListItem)this.scrollList.GetItem(i);
            ((UIButton)item).scriptWithMethodToInvoke = this;
            ((UIButton)item).methodToInvoke = "Select" + i;
        }
        
        //temporary
        this.scrollList.SetSelectedItem(0);

        //temporary
        string slot1 = PlayerPrefs.GetString("slot1");
        string slot2 = PlayerPrefs.GetString("slot2");
        string slot3 = PlayerPrefs.GetString("slot3");
        string slot4 = PlayerPrefs.GetString("slot4");        
        //equip (temporary)
        if (slot1.Length > 1) 
        {
            // A saved name longer than one character counts as equipped; the icon prefab comes
            // from Resources at "Icons2/" + name and is parented to the slot anchor.
            totalWeaponsSelected++;
            //instantiate weapon
            GameObject instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/" + slot1, typeof(GameObject)), button1.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button1;
            instantiatedWeapon.transform.localScale = Vector3.one;
            // Scale and rotation are set after parenting so the icon takes on the anchor's local
            // frame.
            instantiatedWeapon.transform.localRotation = button1.localRotation;
            //set script
            buttonScript1 = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            // The button calls UnequipN for its own slot, and its text keeps the prefab name that
            // LoadScene saves and EquipWeapon compares for duplicates.
            buttonScript1.scriptWithMethodToInvoke = this;
            buttonScript1.methodToInvoke = "Unequip1";
            buttonScript1.text = slot1;
        }
        
        // The count rises for any saved slot, not for slot position, so the button1..buttonN rule
        // holds only when saved slots have no gaps.
        if (slot2.Length > 1) 
        {
            totalWeaponsSelected++;
            //instantiate weapon
            GameObject instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/" + slot2, typeof(GameObject)), button2.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button2;
            instantiatedWeapon.transform.localScale = Vector3.one;
            instantiatedWeapon.transform.localRotation = button2.localRotation;
            //set script
            buttonScript2 = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            buttonScript2.scriptWithMethodToInvoke = this;
            buttonScript2.methodToInvoke = "Unequip2";
            buttonScript2.text = slot2;
        }
        
        if (slot3.Length > 1) 
        {
            totalWeaponsSelected++;
            //instantiate weapon
            GameObject instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/" + slot3, typeof(GameObject)), button3.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button3;
            instantiatedWeapon.transform.localScale = Vector3.one;
            instantiatedWeapon.transform.localRotation = button3.localRotation;
            //set script
            buttonScript3 = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            buttonScript3.scriptWithMethodToInvoke = this;
            buttonScript3.methodToInvoke = "Unequip3";
            buttonScript3.text = slot3;
        }
        
        if (slot4.Length > 1) 
        {
            totalWeaponsSelected++;
            //instantiate weapon
            GameObject instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/" + slot4, typeof(GameObject)), button4.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button4;
            instantiatedWeapon.transform.localScale = Vector3.one;
            instantiatedWeapon.transform.localRotation = button4.localRotation;
            //set script
            buttonScript4 = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            buttonScript4.scriptWithMethodToInvoke = this;
            buttonScript4.methodToInvoke = "Unequip4";
            buttonScript4.text = slot4;
        }

        // If "player1FlashButton" is missing, flashButton stays null.
        GameObject flashButtonHolder = GameObject.Find("player1FlashButton");
        if (flashButtonHolder) 
        {
            flashButtonScript = (PackedSprite)flashButtonHolder.GetComponent(typeof(PackedSprite));
            flashButton = flashButtonHolder.transform;
        }

        // The list cursor starts playing its "Active" animation here but is hidden again by
        // SetActiveButton(false) later in Start.
        GameObject ActiveButtonHolder = GameObject.Find("SetWeaponActive");
        if (ActiveButtonHolder) 
        {
            ActiveButtonScript = (PackedSprite)ActiveButtonHolder.GetComponent(typeof(PackedSprite));
            ActiveButtonScript.PlayAnim("Active");
            ActiveButton = ActiveButtonHolder.transform;
        }




        // Select0 shows the first weapon's stats and notice; it needs m_DataSettings, which is
        // looked up earlier in Start.
        Select0();
        // Draws the money just read from PlayerPrefs.
        UpdateMoneyDisplay();
        // Both pop-ups are hidden at start; passing false leaves bIsWindow unchanged, so it stays
        // false.
        showIsBuyTipsWindow(false, 0);
        showNotenoughTipsWindow(false);
        
		unloadOptionIndex = 0;

        // Start state: play button off, list cursor hidden, max pop-up closed, and highlight over
        // slot 0, which matches bIsUnload being true.
        SelectplayerGame(false);
        SetActiveButton(false);
        showMaxTipsWindow(false);
        SetflashButton(unloadOptionIndex);
        
        // Update does nothing unless the "Scene" key holds this exact value.
        PlayerPrefs.SetString("Scene", "WeaponScene");
    }
    /// <summary>
    /// Shows or hides the highlight on the play button; does nothing if no renderer is assigned.
    /// </summary>
    public virtual void SelectplayerGame(bool selected)
    {
        if (!playerGameMesh) return;
        if (selected)
        {
            playerGameMesh.enabled = true;
        }
        else if (!selected)
        {
            playerGameMesh.enabled = false;
        }
    }

    /// <summary>
    /// Splits money into decimal digits by repeated division by ten. For 1234: d4 = 1234 - 123*10 =
    /// 4, then 3, then 2, and d1 = 1, while d5 stays -1. The sprites then show 1,2,3,4 on
    /// digit5..digit2 and digit1 reverts to static. A negative amount or one above 99999 matches no
    /// range, so every digit reverts to static.
    /// </summary>
    public virtual void UpdateMoneyDisplay() 
    {
        int d1 = -1;
        int d2 = -1;
        int d3 = -1;
        int d4 = -1;
        int d5 = -1;

        int target = money;
        // Each branch takes the lowest digit as target minus target/10*10 and then drops it with
        // an integer divide.
        if (target >= 10000 && target <= 99999) 
        {
            d5 = target - (target / 10) * 10;
            target = target / 10;
            
            d4 = target - (target / 10) * 10;
            target = target / 10;
            
            d3 = target - (target / 10) * 10;
            target = target / 10;

            d2 = target - (target / 10) * 10;
            target = target / 10;

            d1 = target;
            
            
        } else if (target >= 1000 && target <= 9999) 
        {
            d4 = target - (target / 10) * 10;
            target = target / 10;

            d3 = target - (target / 10) * 10;
            target = target / 10;

            d2 = target - (target / 10) * 10;
            target = target / 10;

            d1 = target;
            
            
        } else if (target >= 100 && target <= 999) 
        {
            d3 = target - (target / 10) * 10;
            target = target / 10;

            d2 = target - (target / 10) * 10;
            target = target / 10;

            d1 = target;
            
            
        } else if (target >= 10 && target <= 99) 
        {
            d2 = target - (target / 10) * 10;
            target = target / 10;
            d1 = target;
            
        } else if (target >= 0 && target <= 9)
        {
            d1 = target;
        }
        
        
        //update display
        if (d5 >= 0) 
        {
            // Lower places go to lower-numbered sprites, but only the places the number has get a
            // value, so digit1 shows the ones only for five-digit amounts.
            digit1.PlayAnim(d5);    
        } else 
        {
            digit1.RevertToStatic();
        }

        if (d4 >= 0) 
        {
            digit2.PlayAnim(d4);    
        } else 
        {             
            digit2.RevertToStatic();
        }

        if (d3 >= 0) 
        {
            digit3.PlayAnim(d3);    
        } else 
        {             
            digit3.RevertToStatic();
        }

        if (d2 >= 0) 
        {
            digit4.PlayAnim(d2);    
        } else 
        {             
            digit4.RevertToStatic();
        }

        if (d1 >= 0) 
        {
            digit5.PlayAnim(d1);    
        } else 
        {             
            digit5.RevertToStatic();
        }
        
    }

    public virtual void SwitchTab() 
    {

    }
    
    /// <summary>
    /// Enables the renderer named name and disables all the others; a name with no match hides
    /// every notice.
    /// </summary>
    public virtual void selectedWeaponNotice(string name) 
    {
        if (!weaponNoticeTransform) return;
        for (int i = 0; i < weaponNoticeTransform.childCount; i++) 
        {
            // Uses the first MeshRenderer found in each child, and compares the name of that
            // renderer's GameObject.
            MeshRenderer notice = (MeshRenderer)weaponNoticeTransform.GetChild(i).GetComponentInChildren(typeof(MeshRenderer));
            if (notice.name == name) 
            {
                notice.enabled = true;
            } else 
            {
                notice.enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Each SelectN must agree with the same index elsewhere. SelectedWeaponName must equal the
    /// list item's prefab name, since SetActiveButton looks up that name + "(Clone)". It must also
    /// equal EquipWeapon's name for that index. The stat values from DataSettings index
    /// powerTextures and speedTextures and must be in range.
    /// </summary>
    public virtual void Select0() 
    {
        selectedWeapon = 0;
        UpdateBuyAndEquipButton();
        // The texture arrays are indexed straight by the DataSettings values, with no range check.
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon0_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon0_Speed];
        // Stop before Play restarts each stat animation from its first frame even if it is still
        // running, so the bars replay on every selection.
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        // The notice renderer name and the list prefab name differ for the same weapon; each must
        // match its own lookup.
        selectedWeaponNotice("pistol");
        SelectedWeaponName = "gelaote";
    }
    
    public virtual void Select1() 
    {
        selectedWeapon = 1;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon1_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon1_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M92F");
        SelectedWeaponName = "usp";
    }
    
    public virtual void Select2() 
    {
        selectedWeapon = 2;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon2_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon2_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("DE");
        SelectedWeaponName = "shamozhiying";
    }
    
    public virtual void Select3() 
    {
        selectedWeapon = 3;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon3_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon3_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("Magnam");
        SelectedWeaponName = "diyuzuolun";
    }
    
    public virtual void Select4() 
    {
        selectedWeapon = 4;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon4_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon4_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M870");
        SelectedWeaponName = "laifuqiang";
    }
    
    public virtual void Select5() 
    {
        selectedWeapon = 5;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon5_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon5_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("AK47");
        SelectedWeaponName = "tujibuqiang";
    }
    
    public virtual void Select6() 
    {
        selectedWeapon = 6;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon6_Power];
        // Same layout as the other SelectN methods; only the DataSettings fields, the notice name
        // and the prefab name change.
        statMesh2.material.mainTexture = speedTextures[ m_DataSettings.selectWeapon6_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M16a1");
        SelectedWeaponName = "m4a1";
    }
    
    public virtual void Select7() 
    {
        selectedWeapon = 7;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon7_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon7_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("FlameThrower");
        SelectedWeaponName = "penhuoqi";
    }
    
    public virtual void Select8() 
    {
        selectedWeapon = 8;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon8_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon8_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M79");
        SelectedWeaponName = "liudanqiang";
    }
    
    public virtual void Select9() 
    {
        selectedWeapon = 9;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon9_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon9_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M72");
        SelectedWeaponName = "huojiantong";
    }
    
    public virtual void Select10() 
    {
        selectedWeapon = 10;
        UpdateBuyAndEquipButton();
        statMesh.material.mainTexture = powerTextures[m_DataSettings.selectWeapon10_Power];
        statMesh2.material.mainTexture = speedTextures[m_DataSettings.selectWeapon10_Speed];
        statAnimation.Stop();
        statAnimation.Play();
        statAnimation2.Stop();
        statAnimation2.Play();

        selectedWeaponNotice("M249");
        SelectedWeaponName = "m249";
    }
    
    public virtual void UpdateBuyAndEquipButton() 
    {
    }
    
    public virtual void BackToMenu() 
    {
        // Only the Music component is destroyed, and Object.Destroy is deferred to the end of the
        // frame, so LoadGame can still read music.gameObject below.
        Object.Destroy(music);
		// Input is locked so no further UI presses are handled while the scene changes.
		manager.LockInput();
        LoadGame("MenuScene2");
    }
    
    /// <summary>
    /// Saves the equipped names to slot1..slot4 and, if isLoadScene, starts the game. With nothing
    /// equipped it first puts the index 0 prefab "gelaote" into the first slot, so the game always
    /// starts with at least one weapon.
    /// </summary>
    public virtual void LoadScene(bool isLoadScene) 
    {
        //if there are none, set the pistol as default
        if (totalWeaponsSelected == 0) 
        {
            // Builds the icon the same way Start and EquipWeapon do, so later code can read it
            // from button1 child 0.
            totalWeaponsSelected++;
            //instantiate weapon
            GameObject instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/gelaote", typeof(GameObject)), button1.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button1;
            instantiatedWeapon.transform.localRotation = button1.localRotation;
            instantiatedWeapon.transform.localScale = Vector3.one;
            //set script
            buttonScript1 = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            buttonScript1.scriptWithMethodToInvoke = this;
            buttonScript1.methodToInvoke = "Unequip1";
            buttonScript1.text = "gelaote";
        }

        UIStateToggleBtn weapon1 = null;
        UIStateToggleBtn weapon2 = null;
        UIStateToggleBtn weapon3 = null;
        UIStateToggleBtn weapon4 = null;
        
        // Reads one icon per filled slot from child 0 of the anchors in order; unread slots stay
        // null and are saved as empty.
        if (totalWeaponsSelected > 0) 
        {
            weapon1 = (UIStateToggleBtn)button1.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 1) 
        {
            weapon2 = (UIStateToggleBtn)button2.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 2) 
        {
            weapon3 = (UIStateToggleBtn)button3.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 3) 
        {
            weapon4 = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        } 

        // A slot name of length 0 or 1 reads back in Start as not equipped.
        if (weapon1) 
        {
            PlayerPrefs.SetString("slot1", weapon1.text);
        } else 
        {
            PlayerPrefs.SetString("slot1", null);        
        }

        if (weapon2) 
        {
            PlayerPrefs.SetString("slot2", weapon2.text);
        } else 
        {
            PlayerPrefs.SetString("slot2", null);        
        }

        if (weapon3) 
        {
            PlayerPrefs.SetString("slot3", weapon3.text);
        } else 
        {
            PlayerPrefs.SetString("slot3", null);        
        }

        if (weapon4) 
        {
            PlayerPrefs.SetString("slot4", weapon4.text);
        } else 
        {
            PlayerPrefs.SetString("slot4", null);        
        }   

        if (isLoadScene) 
        {
            // The player 2 screen saves its own choice without loading a scene; only this object
            // calls the load.
            if (m_WeaponScenePlayer2) m_WeaponScenePlayer2.LoadScene(false);
            manager.LockInput();            
        }   
        
        // Loads the loading scene after both players' slots are stored.
        if (isLoadScene) this.LoadGame("GameSceneLoading");    
    }
    
    /// <summary>
    /// Starts a 0.2 second iTween fade of the music volume to 0, then asks Unity to load the named
    /// scene.
    /// </summary>
    private void LoadGame(string level) 
    {

        GameObject musicObject = music.gameObject;
        iTween.AudioTo(musicObject, iTween.Hash("volume", 0, "time", 0.2F));
        Application.LoadLevel(level);
    }

    /// <summary>
    /// Called for every confirm in list mode. Locked or already bought weapons and an open pop-up
    /// stop it at once; otherwise it opens either the "not enough money" pop-up or the buy pop-up.
    /// </summary>
    public virtual void BuyWeapon() 
    {
        if (itemStatus[selectedWeapon] == 0 || itemStatus[selectedWeapon] == 2 || bIsWindow == true) return;

        // Example: money 3000 and index 4 at price 4000 opens the "not enough" pop-up; with money
        // 4000 the buy pop-up opens with "buy" chosen.
        if (GetPrice(selectedWeapon) > money) 
        {
            showNotenoughTipsWindow(true);
        } else 
        {	
			buyOptionIndex = 0;
			// buttonState 0 draws the pop-up with the buy option highlighted, matching
			// buyOptionIndex 0.
			showIsBuyTipsWindow(true,0);
        }

    }

    /// <summary>
    /// The status and price are checked again because this runs on confirm, after any pop-up.
    /// </summary>
    public virtual void IsBuyWeapon() 
    {
        if (itemStatus[selectedWeapon] != 1 || GetPrice(selectedWeapon) > money)
            return;

        // Runs only after both checks above pass, so a refused purchase plays no sound.
        buyAudio.Play();

        // Status is stored in memory and in "weapon" + index, so a later visit builds this row
        // from purchasedItems.
        itemStatus[selectedWeapon] = 2;
        PlayerPrefs.SetInt("weapon" + selectedWeapon.ToString(), 2);
        // Example: money 5000 buying index 2 at 2500 leaves 2500, shown and then saved.
        money -= GetPrice(selectedWeapon);
        UpdateMoneyDisplay();
        
        //save money
        PlayerPrefs.SetInt("money", money);
        
        //RemoveItem
        scrollList.RemoveItem(selectedWeapon, true);
        // The row is removed and rebuilt at the same index from the purchased prefab, so list
        // order and OptionIndex stay aligned.
        scrollList.CreateItem(purchasedItems[selectedWeapon].item.gameObject, selectedWeapon);
        // Rebuilding the last row can shift the list, so it is scrolled back to its end to keep
        // index 10 in view.
        if (selectedWeapon == 10) scrollList.ScrollPosition = 1;
        
        //set the listener
        UIListItem item = (UIListItem) this.scrollList.GetItem(selectedWeapon);
        ((UIButton)item).scriptWithMethodToInvoke = this;

        // Lets the player 2 screen know this weapon was bought.
        if (m_WeaponScenePlayer2) m_WeaponScenePlayer2.OpenPlayerWeapon(selectedWeapon);
    }

    /// <summary>
    /// One input pass per frame. The order matters: back/start, left, right, up, down, then
    /// confirm; confirm returns early while the debounce is running, after the moves have already
    /// set it.
    /// </summary>
    public virtual void Update() 
    {
        // PlayerPrefs is read each frame, so the screen stops reacting once any code writes
        // another scene name to "Scene".
        string sceneName = PlayerPrefs.GetString("Scene");

        if(sceneName != "WeaponScene") return;

        if (bIsNewbieGuide) return;

        // Counts down the debounce; it may go below zero, and every check treats that as ready.
        if (m_fChangeKeydown > 0) m_fChangeKeydown -= Time.deltaTime;

        p1LeftAxis = BXJoystick.GetLeftStickAxis(BXJoystick.PLAYER_1);
        // Start or Back on either pad, or the q key, returns to the menu.
        if(BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_START, BXJoystick.PLAYER_1) || BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_START, BXJoystick.PLAYER_2)
            || BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_BACK, BXJoystick.PLAYER_1) || BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_BACK, BXJoystick.PLAYER_2) || Input.GetKey("q"))
        {
            BackToMenu();
        }

        //go left
        if (BXJoystick.isUIKeyLeft(BXJoystick.PLAYER_1) || (p1LeftAxis.x == -1 && m_fChangeKeydown <= 0) || 
            (Input.GetKey(KeyCode.LeftArrow) && m_fChangeKeydown <= 0) || BXJoystick.GetButtonUp(BXjoystickKey.BX_KEY.KEY_POV_LEFT, BXJoystick.PLAYER_1) )
        {
            // Left and right do nothing while the play button or the max pop-up holds focus.
            if (!bIsPlayGame && !bIsMaxWindow)
            {
                if (bIsWindow)
                {
                    // With only two choices, left toggles between 0 and 1 instead of stepping.
                    if (buyOptionIndex < 1) buyOptionIndex++;
                    else buyOptionIndex = 0;
                    showIsBuyTipsWindow(true,1);
                }
                else
                {
                    if (unloadOptionIndex > 0) 
                    {
                        unloadOptionIndex--;
                        SetflashButton(unloadOptionIndex);
                    }
                    else
                    {
                        // Past the first slot, focus leaves the equip row: the highlight hides and
                        // the list cursor shows.
                        bIsUnload = false;
                        SetflashButtonActive(false);
                        SetActiveButton(true);
                    }
                }

                // Sets the debounce only when the move was handled.
                m_fChangeKeydown = 0.3f;
            }
        }
        //go right
        if (BXJoystick.isUIKeyRight(BXJoystick.PLAYER_1) || ((p1LeftAxis.x >= 0.8f && p1LeftAxis.x <= 1) && m_fChangeKeydown <= 0) ||
            (Input.GetKey(KeyCode.RightArrow) && m_fChangeKeydown <= 0) || BXJoystick.GetButtonUp(BXjoystickKey.BX_KEY.KEY_POV_RIGHT, BXJoystick.PLAYER_1))
        {
            if (!bIsPlayGame && !bIsMaxWindow)
            {
                if (bIsWindow)
                {
                    if (buyOptionIndex > 0) buyOptionIndex--;
                    else buyOptionIndex = 1;
                    showIsBuyTipsWindow(true,1);
                }
                else
                {
                    // Coming from the list, the cursor is set to 4, which is never below
                    // totalWeaponsSelected - 1 (at most 3), so the wrap below always lands on slot
                    // 0.
                    if (!bIsUnload)
                    {
                        bIsUnload = true;
                        SetActiveButton(false);
                        unloadOptionIndex = 4;
                    }

                    // Moves right and wraps after the last filled slot. With three equipped: 0, 1,
                    // 2, then 0. With none equipped, -1 is never above the cursor, so it stays at
                    // 0.
                    if (unloadOptionIndex < totalWeaponsSelected - 1)
                        unloadOptionIndex++;
                    else
                        unloadOptionIndex = 0;

                    SetflashButtonActive(true);
                    SetflashButton(unloadOptionIndex);
                }

                m_fChangeKeydown = 0.3f;
            }
        }

        // Up and down behave alike: on the list they step the cursor, and on the equip row they
        // toggle the play button.
        if (BXJoystick.isUIKeyUp(BXJoystick.PLAYER_1) || (p1LeftAxis.y == -1 && m_fChangeKeydown <= 0) ||
            (Input.GetKey(KeyCode.UpArrow) && m_fChangeKeydown <= 0) || BXJoystick.GetButtonUp(BXjoystickKey.BX_KEY.KEY_POV_UP, BXJoystick.PLAYER_1))
        {
            if (!bIsWindow)
            {
                if(!bIsUnload)
                {
                    if (OptionIndex > 0 )
                    {
                        // Eleven items span ScrollPosition 0 to 1, so each step moves it 0.1; ten
                        // steps cover the whole list.
                        scrollList.ScrollPosition -= 0.1f;
                        OptionIndex--;
                    }
                    else
                    {
                        // Above the first item the cursor wraps to the last one, Count - 1 = 10,
                        // with the list scrolled to its end.
                        OptionIndex = scrollList.Count - 1;
                        scrollList.ScrollPosition = 1;
                    }
                    Select(OptionIndex);
                }
                else if(bIsUnload)
                {
                    // Toggling the play button hides the slot highlight, and toggling back
                    // restores it.
                    if(!bIsPlayGame)
                    {
                        bIsPlayGame = true;

                        SetflashButtonActive(false);
                        SelectplayerGame(true);
                    }
                    else if(bIsPlayGame)
                    {
                        bIsPlayGame = false;
                        SetflashButtonActive(true);
                        SelectplayerGame(false);
                    }
                }

                m_fChangeKeydown = 0.3f;
            }
        }

        // Below the last item the cursor wraps to 0 and the list scrolls back to its start.
        if (BXJoystick.isUIKeyDown(BXJoystick.PLAYER_1) || ((p1LeftAxis.y >= 0.8f && p1LeftAxis.y <= 1) && m_fChangeKeydown <= 0) || 
            (Input.GetKey(KeyCode.DownArrow) && m_fChangeKeydown <= 0) || BXJoystick.GetButtonUp(BXjoystickKey.BX_KEY.KEY_POV_DOWN, BXJoystick.PLAYER_1)) 
        {
            if (!bIsWindow)
            {
                if (!bIsUnload)
                {
                    if (OptionIndex < scrollList.Count - 1)
                    {
                        OptionIndex++;
                        scrollList.ScrollPosition += 0.1f;
                    }
                    else
                    {
                        OptionIndex = 0; 
                        scrollList.ScrollPosition = 0;
                    }

                    Select(OptionIndex);
                }
                else if(bIsUnload)
                {
                    if (!bIsPlayGame)
                    {
                        bIsPlayGame = true;
                        SetflashButtonActive(false);
                        SelectplayerGame(true);
                    }
                    else if (bIsPlayGame)
                    {

                        bIsPlayGame = false;
                        SetflashButtonActive(true);
                        SelectplayerGame(false);
                    }
                }

                m_fChangeKeydown = 0.3f;
           }
        }

        // Key A is read as held, unlike the other buttons, so holding it confirms again once each
        // debounce period passes.
        if (BXJoystick.GetButton(BXjoystickKey.BX_KEY.KEY_A, BXJoystick.PLAYER_1) || BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_B, BXJoystick.PLAYER_1) || 
            BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_Y, BXJoystick.PLAYER_1) || BXJoystick.GetButtonDown(BXjoystickKey.BX_KEY.KEY_Y, BXJoystick.PLAYER_2) || Input.GetKey("k")) 
        {
            // This return ends the whole Update for this frame.
            if (m_fChangeKeydown > 0) return;

            // Branch order: list mode, then an open pop-up, then the play button, then the slot
            // cursor.
            if (!bIsWindow && !bIsUnload) SetMenuOption();
            else if (bIsWindow)
            {
                // The same press closes whichever pop-up is open. With buyOptionIndex at 0 this
                // calls IsBuyWeapon, whose own status and price checks make it do nothing for a
                // weapon not for sale or when money is short.
                SetBuyOption();
                showNotenoughTipsWindow(false);
                showMaxTipsWindow(false);
            }
            else if (!bIsWindow&& bIsPlayGame) LoadScene(true);
            else if (!bIsWindow && bIsUnload) SetUnloadWeapon();

            // Any confirm branch starts the debounce, which also stops one press from reopening
            // the pop-up it just closed.
            m_fChangeKeydown = 0.3f;
        }
    }

    /// <summary>
    /// buttonState 0 opens with "buy" highlighted, 1 redraws for buyOptionIndex, and 2 shows every
    /// child. Showing sets bIsWindow; hiding does not clear it, so SetBuyOption clears it.
    /// </summary>
    private void showIsBuyTipsWindow(bool bIsShow, int buttonState )
    {
        if (!IsBuyTips) return;
        for (int i = 0; i < IsBuyTips.childCount; i++) 
        {   
        
            MeshRenderer notice = (MeshRenderer)IsBuyTips.GetChild(i).GetComponentInChildren(typeof(MeshRenderer));

            if(bIsShow)
            {
                // bIsWindow is set only inside the loop, so a pop-up with no children never takes
                // focus.
                bIsWindow = true;
                notice.enabled = true;
                
                // Each child is first enabled and then hidden by name, which leaves one of the two
                // highlight states visible for each option.
                if(buttonState == 1)
                {
                    
                    if (buyOptionIndex == 0)
                    {
                        
                        // For buyOptionIndex 0 the "buynormal" and "quxiaoactive" renderers are
                        // hidden, leaving "buyactive" and "quxiaonormal" shown; index 1 does the
                        // opposite.
                        if (notice.name == "buybutton01" || notice.name == "buynormal")
                        {
                            notice.enabled = false;
                        }
						else if(notice.name == "quxiaobutton01" || notice.name == "quxiaoactive" )
						{
							notice.enabled = false;
						}
                    }
                    else if (buyOptionIndex == 1)
                    {
                       if (notice.name == "buybutton01" || notice.name == "buyactive")
                        {
        					notice.enabled = false;
                        }
						else if(notice.name == "quxiaobutton01" || notice.name == "quxiaonormal")
						{
							notice.enabled = false;
                        }
                    }
                }
                else if (buttonState != 2)
                {
                    // Same hiding as buyOptionIndex 0, used when the pop-up first opens.
                    if (notice.name == "buybutton01" || notice.name == "buynormal")
                    {
                        notice.enabled = false;
                    }
                    else if (notice.name == "quxiaobutton01" || notice.name == "quxiaoactive")
                    {
                        notice.enabled = false;
                    }
                }
            }
            else if (!bIsShow)
            {
                // Hides every renderer in the pop-up.
                notice.enabled = false;
            }
        }
    }
    

    /// <summary>
    /// Shows or hides the "not enough money" pop-up; showing also gives it input focus through
    /// bIsWindow, and the next confirm closes it.
    /// </summary>
    private void showNotenoughTipsWindow(bool bIsShow)
    {
      if (!NotenoughTips) return;
        for (int i = 0; i < NotenoughTips.childCount; i++) 
        {   

            MeshRenderer notice = (MeshRenderer)NotenoughTips.GetChild(i).GetComponentInChildren(typeof(MeshRenderer));
            if(bIsShow)
            {
                // Focus is taken only when at least one child exists.
                bIsWindow = true;
                disWindowTime = Time.time + 28;
                notice.enabled = true;
                
            }
            else if (!bIsShow)
            {
                notice.enabled = false;
            }
        }
        
    }

    /// <summary>
    /// Shows or hides the "four slots full" pop-up; while shown, bIsMaxWindow blocks left and
    /// right, and a confirm closes it through the pop-up branch in Update.
    /// </summary>
    public virtual void showMaxTipsWindow(bool bIsShow)
    {
        if (!MaxTips) return;
        for (int i = 0; i < MaxTips.childCount; i++) 
        {   

            MeshRenderer notice = (MeshRenderer)MaxTips.GetChild(i).GetComponentInChildren(typeof(MeshRenderer));
            if(bIsShow)
            {
                bIsWindow = true;
                // Both flags are set so confirm is routed to the pop-up and left/right stay
                // blocked.
                bIsMaxWindow = true;
                notice.enabled = true;
                
            }
            else if (!bIsShow)
            {
                notice.enabled = false;
                // Hiding clears bIsMaxWindow only; bIsWindow is cleared by SetBuyOption in the
                // same confirm branch.
                bIsMaxWindow = false;
            }
        }
        
    }

    
    /// <summary>
    /// Shows or hides the list cursor by switching its GameObject on or off, and restarts its
    /// "Active" animation when shown.
    /// </summary>
    void SetActiveButton(bool active)
    {   
        if (!ActiveButton) return;
        
        if(active)
        {
            ActiveButton.active = true;
            ActiveButtonScript.PlayAnim("Active");  
        }
        else if (!active)
        {
            ActiveButton.active = false;
        }
            
    }

    /// <summary>
    /// Only the highlight's renderer is toggled; its position is kept for when it shows again.
    /// </summary>
    void SetflashButtonActive(bool active)
    {

        if (active)
        {
            FlashButtonMesh.enabled = true;
        }
        else if (!active)
        {
            FlashButtonMesh.enabled = false;
        }
    }

    /// <summary>
    /// Moves the slot highlight to the x of slot index + 1, minus a fixed offset for each slot,
    /// keeping y and z. An index outside 0..3, such as -1, leaves it where it is.
    /// </summary>
    void SetflashButton(int index)
    {
        if (index == 0 )
        {
            if(button1)
            {
                // Transform.position returns a copy, so x is changed on a local Vector3 and
                // written back.
                float offsetX = button1.position.x - 0.01f;
                Vector3 target = flashButton.position;
                target.x = offsetX;
                flashButton.position = target;
            }

        }
        else if (index == 1)
        {
            if(button2)
            {
                float offsetX = button2.position.x - 0.012f;
                Vector3 target = flashButton.position;
                target.x = offsetX;
                flashButton.position = target;
            }
        }
        else if (index == 2)
        {
            if(button3)
            {
                float offsetX = button3.position.x - 0.0155f;
                Vector3 target = flashButton.position;
                target.x = offsetX;
                flashButton.position = target;
            }

        }
        else if (index == 3)
        {
            if(button4)
            {
                float offsetX = button4.position.x - 0.0028f;
                Vector3 target = flashButton.position;
                target.x = offsetX;
                flashButton.position = target;
            }

        }
    }

    /// <summary>
    /// Removes the icon under the slot cursor. It refreshes the cached scripts for the filled slots
    /// first, then calls UnequipN only if that script still calls UnequipN, so an icon that has
    /// shifted to another slot is never removed by a stale reference.
    /// </summary>
    void SetUnloadWeapon()
    {
        // Slots beyond the current count keep their older cached scripts; a destroyed one tests
        // false.
        if (totalWeaponsSelected > 0) 
        {
            buttonScript01 = (UIStateToggleBtn)button1.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 1) 
        {
            buttonScript02 = (UIStateToggleBtn)button2.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 2) 
        {
            buttonScript03 = (UIStateToggleBtn)button3.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }
        
        if (totalWeaponsSelected > 3) 
        {
            buttonScript04 = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
        }

        // A cursor left at -1 by removing the first slot is mapped back to 0.
        if(unloadOptionIndex == -1 && bIsUnload == true)
        {

            unloadOptionIndex = 0;
            
        }

        if (unloadOptionIndex == 0 )
        {
            if(buttonScript01 && buttonScript01.methodToInvoke == "Unequip1") Unequip1();
        }
        else if (unloadOptionIndex == 1)
        {
            if(buttonScript02 && buttonScript02.methodToInvoke == "Unequip2") Unequip2();
        }
        else if (unloadOptionIndex == 2)
        {
             if(buttonScript03 && buttonScript03.methodToInvoke == "Unequip3") Unequip3();

        }
        else if (unloadOptionIndex == unloadOptionIndexAll)
        {
                // unloadOptionIndexAll is 3, so this selects the fourth slot.
                if(buttonScript04 && buttonScript04.methodToInvoke == "Unequip4") Unequip4();

        }
    }
 
    /// <summary>
    /// Selects list row index and shows that weapon's stats. An index outside 0..10 updates only
    /// the list selection and cursor.
    /// </summary>
    void Select(int index)
    {
        // Keeps the scroll list's own highlight on the same row as OptionIndex.
        scrollList.SetSelectedItem(index);

        switch(index)
            {
            case 0:
                Select0();
                break;
            case 1:
                Select1();
                break;
            case 2:
                Select2();
                break;
            case 3:
                Select3();
                break;
            case 4:
                Select4();
                break;
            case 5:
                Select5();
                break;
            case 6:
                Select6();
                break;
            case 7:
                Select7();
                break;
            case 8:
                Select8();
                break;
            case 9:
                Select9();
                break;
            case 10:
                Select10();
                break;
        }

        // Moves the list cursor after SelectN, since it relies on SelectedWeaponName set there.
        SetActiveButton();
        // Called unguarded, so it needs the "SetWeaponActive" object found in Start.
        ActiveButtonScript.PlayAnim("Active");
    }

    /// <summary>
    /// List items are instances named after their prefab plus "(Clone)" under "Scroll List/Mover".
    /// The cursor sits at that item, offset by (-0.08, 0, 0.1). ActiveTransform keeps the last
    /// Mover found if the lookup fails. A locked entry is a copy of lockedItem, so no item has
    /// that name and the cursor stays where it is.
    /// </summary>
    void SetActiveButton()
    {   
        if (GameObject.Find("Scroll List/Mover")) ActiveTransform = GameObject.Find("Scroll List/Mover").transform;
        if (!ActiveTransform || SelectedWeaponName == null || !ActiveButton) return;

        Transform instantiatedWeapon = ActiveTransform.FindChild(SelectedWeaponName + "(Clone)");
        if (!instantiatedWeapon) return;
        ActiveButton.position = instantiatedWeapon.position + new Vector3(-0.08f,0 , 0.1f);
        ActiveButton.active = true;
    }


    /// <summary>
    /// Confirm on the list. Besides OptionIndexAll, BuyWeapon and EquipWeapon both run, but each
    /// returns for the other's status, so buyable weapons open the buy flow and bought ones get
    /// equipped.
    /// </summary>
    void SetMenuOption()
    {
        if (OptionIndex == OptionIndexAll )
        {
            LoadScene(true);
        }


        if (OptionIndex != OptionIndexAll)
        {
            // For a buyable weapon BuyWeapon opens a pop-up and EquipWeapon returns at once
            // because the status is still 1.
            BuyWeapon();
            EquipWeapon();
        }


    }

    /// <summary>
    /// Closes the buy pop-up; choice 0 first tries the purchase, and choice 1 just closes it.
    /// </summary>
    void SetBuyOption()
    {
        if (buyOptionIndex == 0 )
        {
            IsBuyWeapon();
        }
        else if (buyOptionIndex == 1)
        {

        }

        showIsBuyTipsWindow(false,0);
        // Cleared here because hiding the pop-up does not clear it.
        bIsWindow = false;
    }


    /// <summary>
    /// Price for weapon index 1..10; index 0 and any other value cost 0. Example: index 7 returns
    /// 7000.
    /// </summary>
    public virtual int GetPrice(int weapon) 
    {
        int result;
        // Logs every price lookup; BuyWeapon and IsBuyWeapon together log twice for one purchase.
        print("weapon = " + weapon);
        switch (weapon) 
        {
            case 1:
                result = 1000;
                break;
            case 2:
                result = 2500;
                break;
            case 3:
                result = 3000;
                break;
            case 4:
                result = 4000;
                break;
            case 5:
                result = 4500;
                break;
            case 6:
                result = 5000;
                break;
            case 7:
                result = 7000;
                break;
            case 8:
                result = 9000;
                break;
            case 9:
                result = 11000;
                break;
            case 10:
                result = 12000;
                break;
            default:
                result = 0;
                break;
        }
        
        return result;
    }
    
    /// <summary>
    /// Moves the mask to y = 5, keeping x and z.
    /// </summary>
    public virtual void DismissCaution() 
    {
        // Position is copied to a local Vector3 because a component of the struct returned by the
        // property cannot be set directly.
        Vector3 target = mask.position;
        target.y = 5;
        mask.position = target;
    }
    
    /// <summary>
    /// Puts the selected purchased weapon into the next free slot. Only status 2 passes; with four
    /// slots filled it opens the max pop-up instead, and a weapon already in any slot is ignored.
    /// </summary>
    public virtual void EquipWeapon() 
    {
        if (itemStatus[selectedWeapon] == 0 || itemStatus[selectedWeapon] == 1) 
            return; 

        if (totalWeaponsSelected >= 4) 
        {
            showMaxTipsWindow(true);
        } else 
        {
            Transform button = null;
            string method = null;
            GameObject instantiatedWeapon = null;
            string weapon = null;
            // The next free slot is the one at index totalWeaponsSelected, since slots fill from
            // the first without gaps.
            switch (totalWeaponsSelected) 
            {
                case 0:
                    button = button1;
                    method = "Unequip1";
                    break;
                case 1:
                button = button2;
                method = "Unequip2";
                    break;
                case 2:
                button = button3;
                method = "Unequip3";
                    break;
                case 3:
                button = button4;
                method = "Unequip4";
                    break;
            }

            // These are the Icons2 prefab names and must match SelectedWeaponName in the SelectN
            // for the same index.
            switch (selectedWeapon) 
            {
                case 0:
                    weapon = "gelaote";
                    break;
                case 1:
                    weapon = "usp";
                    break;
                case 2:
                    weapon = "shamozhiying";
                    break;
                case 3:
                    weapon = "diyuzuolun";
                    break;
                case 4:
                    weapon = "laifuqiang";
                    break;
                case 5:
                    weapon = "tujibuqiang";
                    break;
                case 6:
                    weapon = "m4a1";
                    break;
                case 7:
                    weapon = "penhuoqi";
                    break;
                case 8:
                    weapon = "liudanqiang";
                    break;
                case 9:
                    weapon = "huojiantong";
                    break;
                case 10:
                    weapon = "m249";
                    break;
            }

            UIStateToggleBtn weapon1 = null;
            UIStateToggleBtn weapon2 = null;
            UIStateToggleBtn weapon3 = null;
            UIStateToggleBtn weapon4 = null;

            if (totalWeaponsSelected > 0) 
            {
                weapon1 = (UIStateToggleBtn)button1.GetChild(0).GetComponent(typeof(UIStateToggleBtn));

            }
            
            if (totalWeaponsSelected > 1) 
            {
                weapon2 = (UIStateToggleBtn)button2.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            }
            
            if (totalWeaponsSelected > 2) 
            {
                weapon3 = (UIStateToggleBtn)button3.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            }
            
            if (totalWeaponsSelected > 3) 
            {
                weapon4 = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            }

            // Duplicate check on the stored prefab name; re-equipping a weapon already in any slot
            // does nothing.
            if (weapon1 && weapon1.text == weapon) return;
            if (weapon2 && weapon2.text == weapon) return;
            if (weapon3 && weapon3.text == weapon) return;
            if (weapon4 && weapon4.text == weapon) return;

            //instantiate weapon
            instantiatedWeapon = (GameObject)Object.Instantiate(Resources.Load("Icons2/" + weapon, typeof(GameObject)), button.position, Quaternion.identity);
            instantiatedWeapon.transform.parent = button;
            instantiatedWeapon.transform.localRotation = button.localRotation;
            instantiatedWeapon.transform.localScale = Vector3.one;

            //set script
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)instantiatedWeapon.GetComponent(typeof(UIStateToggleBtn));
            buttonScript.scriptWithMethodToInvoke = this;
            buttonScript.methodToInvoke = method;
            buttonScript.text = weapon;

            //update total selected count
            totalWeaponsSelected++;

            // The highlight moves to the new icon: slot count 3 puts the cursor on index 2.
            unloadOptionIndex = totalWeaponsSelected - 1;
            SetflashButton(unloadOptionIndex);

        }
    }
    
    /// <summary>
    /// Removes the first slot's icon, moves each later icon one slot left and renames its callback
    /// to its new slot, then lowers the count and moves the cursor one step left.
    /// </summary>
    public virtual void Unequip1() 
    {
        equipAudio.Play();
        
        // The removed icon is destroyed by Object.Destroy, which Unity carries out at the end of
        // the frame.
        if (totalWeaponsSelected >= 1) 
        {
            Object.Destroy(button1.GetChild(0).gameObject);
        } 
        
        if (totalWeaponsSelected >= 2) 
        { 
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button2.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            // Each shifted icon is moved to the new anchor's position and reparented, keeping the
            // no-gap slot layout.
            button2.GetChild(0).position = button1.position;
            button2.GetChild(0).parent = button1;
            // The callback name must follow the icon, since SetUnloadWeapon checks it to match
            // slot and icon.
            buttonScript.methodToInvoke = "Unequip1";
        } 
        
        if (totalWeaponsSelected >= 3) 
        {
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button3.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            button3.GetChild(0).position = button2.position;
            button3.GetChild(0).parent = button2;
            buttonScript.methodToInvoke = "Unequip2";
        } 
        
        if (totalWeaponsSelected >= 4) 
        {
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            button4.GetChild(0).position = button3.position;
            button4.GetChild(0).parent = button3;
            buttonScript.methodToInvoke = "Unequip3";
        }

        totalWeaponsSelected--;
        // The cursor steps left with the removal. Example: cursor 0 becomes -1, and SetflashButton
        // then leaves the highlight on the first slot.
        unloadOptionIndex--;


        SetflashButton(unloadOptionIndex);

    }
    
    /// <summary>
    /// Same as Unequip1 for the second slot; only the third and fourth icons shift left.
    /// </summary>
    public virtual void Unequip2() 
    {
        equipAudio.Play();

        if (totalWeaponsSelected >= 2) 
        {
            Object.Destroy(button2.GetChild(0).gameObject);
        } 
        
        if (totalWeaponsSelected >= 3) 
        {
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button3.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            button3.GetChild(0).position = button2.position;
            button3.GetChild(0).parent = button2;
            buttonScript.methodToInvoke = "Unequip2";
        } 
        
        if (totalWeaponsSelected >= 4) 
        {
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            button4.GetChild(0).position = button3.position;
            button4.GetChild(0).parent = button3;
            buttonScript.methodToInvoke = "Unequip3";
        }

        totalWeaponsSelected--;
        unloadOptionIndex--;


        SetflashButton(unloadOptionIndex);

    }
        
    /// <summary>
    /// Same as Unequip1 for the third slot; only the fourth icon shifts left.
    /// </summary>
    public virtual void Unequip3() 
    {
        equipAudio.Play();

        if (totalWeaponsSelected >= 3) 
        {
            Object.Destroy(button3.GetChild(0).gameObject);
        } 
        
        if (totalWeaponsSelected >= 4) 
        {
            UIStateToggleBtn buttonScript = (UIStateToggleBtn)button4.GetChild(0).GetComponent(typeof(UIStateToggleBtn));
            button4.GetChild(0).position = button3.position;
            button4.GetChild(0).parent = button3;
            buttonScript.methodToInvoke = "Unequip3";
        }

        totalWeaponsSelected--;
        unloadOptionIndex--;


        SetflashButton(unloadOptionIndex);

    }
        
    /// <summary>
    /// Removes the last slot's icon; nothing shifts. The count still drops even when fewer than
    /// four are filled.
    /// </summary>
    public virtual void Unequip4() 
    {
        equipAudio.Play();

        if (totalWeaponsSelected >= 4) 
        {
            Object.Destroy(button4.GetChild(0).gameObject);

        } 
        // With four equipped and the cursor on index 3, this leaves three equipped and the cursor
        // on index 2.
        totalWeaponsSelected--;
        unloadOptionIndex--;


        SetflashButton(unloadOptionIndex);
    }
}
