/*
 * Runs a 3D character-select carousel: twelve hero prefabs sit in seven screen slots, and slot 3
 * is the centre that spins and shows the selected character's name and price. Start subscribes to
 * CrossingEvents and then runs the setup steps in Func_ActionArr through makeClassReady. Touch
 * input stays off until the last of those steps. Touches on named buttons either start a store
 * purchase, unlock a character with gold, select a hero, scroll, go back or restore purchases. The
 * shared state that every handler reads and writes is the centre index, the purchase flags set by
 * setTheCharacterGoldPrice and the button_anim_isOn input lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

//--------------------
// CharacterSelection
//--------------------

public class CharacterSelection : TouchManagerLogic {
	/// <summary>
	/// When true, Start swaps the store IDs for the short lowercase set. The order stays the same,
	/// so each index still matches chracterArrayList.
	/// </summary>
	public bool IS_GOOGLE_PLAY = false;
    /// <summary>
    /// Index of the character in the centre slot. It starts at 3 so the first seven characters fill
    /// the seven slots, and the arrow handlers keep it within 0 to LoadedCharacters.Count - 1.
    /// </summary>
    private int currentNum = 3;
    private int _arrowAnimAngle = 30;
    private float _scaleFactor = 2f;
    private float _scaleFactorCenter = 3f;

    /// <summary>
    /// Resource paths under "GameHeros". Index i here lines up with index i in
    /// chracterStoreArray_ID, LoadedCharacters and AllCharData, and each path is also the key into
    /// _chUnlockedList.
    /// </summary>
    private string[] chracterArrayList={
        "/setHero01/Princes",
        "/setHero01/Bunny_pink",
        "/setHero01/Dog1_lightBrown",
        "/setHero01/Viking_main",
        "/setHero01/Ape_lightBrown",
        "/setHero01/Ape_darkBrown",
        "/setHero01/Paolo",
        "/setHero01/FemaleAmazon",
        "/setHero01/Cyres",
        "/setHero01/Changez_Khan",
        "/setHero01/Bunny_cyan",
		"/setHero01/Bruno"
	};

	/// <summary>
	/// "free" at index 3 marks the character that the buy button selects without making a store
	/// purchase.
	/// </summary>
	private string[] chracterStoreArray_ID = {

		"com.galnorix.kingdomCrossing.princess",  
		"com.galnorix.kingdomCrossing.loveBunny",
		"com.galnorix.kingdomCrossing.brownDog",  
		"free",
		"com.galnorix.kingdomCrossing.sonApe",
		"com.galnorix.kingdomCrossing.darkBrownApe",  
		"com.galnorix.kingdomCrossing.paolo",
		"com.galnorix.kingdomCrossing.amazonLady",
		"com.galnorix.kingdomCrossing.cyres",
		"com.galnorix.kingdomCrossing.changezKhan",
		"com.galnorix.kingdomCrossing.nightBunny",
		"com.galnorix.kingdomCrossing.bruno"
	};

    /// <summary>
    /// Setup steps that makeClassReady runs in order, one step per fixed update.
    /// </summary>
    private List<System.Action> Func_ActionArr;
    private bool Class_IS_Ready=false;
    /// <summary>
    /// Input lock shared by the button handlers: while it is true, taps, arrow presses and back
    /// presses are ignored.
    /// </summary>
    private bool button_anim_isOn=false;
    public Transform leftArrow;
    public Transform rightArrow;
    private Dictionary<string, bool> _chUnlockedList;
    /// <summary>
    /// True only when the centre character has a gold price above zero and is still locked.
    /// setTheCharacterGoldPrice sets it, and a gold unlock clears it.
    /// </summary>
    private bool Can_We_Purchase=false;
    private string itemPathToBuy=string.Empty;

    private int currentGoldPriceTag=0;
    private string itemID=string.Empty;

    private int currentCenter=3;

    public GameObject GoldCoinAmountNum;
    private EasyFontTextMesh _gold_scriptEasyFont;

    /// <summary>
    /// The seven carousel slots: InventoryPosViewPort holds viewport x values in 0..1, and
    /// InventoryPos holds the world points after offsets. Slot 3 is the centre.
    /// </summary>
    private Vector3[] InventoryPos;
    private Vector3[] InventoryPosViewPort;

    public Transform bar;
    private float barWidth;

    public List<GameObject> LoadedCharacters;
    public List<Vector3> AllLocalScales;
    public List<PlayerPrefabDataHolder> AllCharData;

	private bool[] StoreCharacter_AlreadyPurchased;

    public GameObject CharacterName_3DText;
    private EasyFontTextMesh CharacterName_3DText_S;


    public GameObject GoldPrice_3DText;
    private EasyFontTextMesh GoldPrice_3DText_S;


    public GameObject BuyNow_3DText;
    private EasyFontTextMesh BuyNow_3DText_S;

    private GameDataManager _dataManager;


	/// <summary>
	/// Computes the seven slots. Viewport x is i*0.14 for slots 0-2 (0, 0.14, 0.28), 0.5 for slot
	/// 3, and 1-(6-i)*0.14 for slots 4-6 (0.72, 0.86, 1.0). After conversion to world space, each
	/// left slot moves right by i bar half-widths and each right slot moves left by 7-i half-widths
	/// (3, 2, 1), both at depth 325. The centre rises by five half-widths and sits at depth 67.
	/// </summary>
	void createSpawnPosition(){
        // extents.x is half the bar's width; it is the unit for every slot offset below.
        barWidth=bar.collider.bounds.extents.x;

        // number between 0 - 1
        InventoryPosViewPort = new Vector3[7];
        InventoryPos = new Vector3[7];
        float spacer=0.14f;
        // Cached here because this is the first setup step; OnSetActiveCamera refreshes it later.
        _mainCam = Camera.main;
        for (int i = 0; i < InventoryPosViewPort.Length; i++) {
            if(i<3){
                InventoryPosViewPort[i] = new Vector3((i)*spacer, 0f, 0f);
            }else if(i==3){
                InventoryPosViewPort[i] = new Vector3((0.5f), 0f, 0f);
            }else if(i>3){
                InventoryPosViewPort[i] = new Vector3(((1f)-((6-(i)))*spacer),0f, 0f);
            }

            InventoryPos[i] = _mainCam.ViewportToWorldPoint(InventoryPosViewPort[i]);

            if(i<3){
                InventoryPos [i] = new Vector3 (InventoryPos[i].x+(i*barWidth) ,InventoryPos[i].y, 325f);
            }else if(i>3){
                InventoryPos [i] = new Vector3 (InventoryPos[i].x-(((7)-(i))*barWidth),  InventoryPos[i].y, 325f);
            }else if(i==3){
                InventoryPos [i] = new Vector3 (InventoryPos[i].x  , InventoryPos[i].y+(5*barWidth), 67);
            }
        }
	}


	// Use this for initialization
	void Start () {
		// This must happen before loadItemsData reads the store IDs.
		if (IS_GOOGLE_PLAY) {
			chracterStoreArray_ID = new string[] {"princess", "lovebunny", "browndog", "free", "sonape", "darkbrownApe", "paolo", "amazonlady","cyres", "changezkhan", "nightbunny", "bruno"
			};
		}


        _dataManager=new GameDataManager();
        _gold_scriptEasyFont = GoldCoinAmountNum.GetComponent<EasyFontTextMesh>();

        _gold_scriptEasyFont.Text =string.Format("{0:00}",_dataManager.GetGameGold());


        // Read here so populateaCharacterList can show the centre's price before loadItemsData
        // merges in the store results.
        _chUnlockedList=_dataManager.GetCharacterData(chracterArrayList);


        CharacterName_3DText_S=CharacterName_3DText.GetComponent<EasyFontTextMesh>();

        GoldPrice_3DText_S=GoldPrice_3DText.GetComponent<EasyFontTextMesh>();

        BuyNow_3DText_S=BuyNow_3DText.GetComponent<EasyFontTextMesh>();

        CrossingEvents.OnLeftArrowCharacterSel+=OnLeftArrowCharacterSel;
        CrossingEvents.OnRightArrowCharacterSel+=OnRightArrowCharacterSel;
        CrossingEvents.OnRestorePurchases_BTNCharacterSel+=OnRestorePurchases_BTNCharacterSel;

        DO_RayCasting=true;
        CrossingEvents.OnSetActiveCamera+=OnSetActiveCamera;

		CrossingEvents.OnBackKeyPress+=OnBackKeyPressed;
		CrossingEvents.OnBackButtonCharacterSel+=OnBackKeyPressed;

		// The order matters: slots must exist before characters are placed in them, and
		// setClassIsReady comes last so touch stays off until everything exists.
		Func_ActionArr=new List<System.Action>(new System.Action[] {createSpawnPosition, populateaCharacterList,loadItemsData, setClassIsReady});

        StartCoroutine("makeClassReady");
	}

    /// <summary>
    /// Runs one setup step, then waits for the next fixed update before running the next.
    /// </summary>
    IEnumerator makeClassReady(){
        int _i=0;
        while(_i<Func_ActionArr.Count){
            Func_ActionArr[_i]();
            _i++;
            yield return new WaitForFixedUpdate();
        }
	}


	/// <summary>
	/// Asks the store which IDs are owned and writes that into the saved character data. It then
	/// re-reads the unlocked map so purchased characters show as unlocked.
	/// </summary>
	void loadItemsData(){
		StoreCharacter_AlreadyPurchased= KingdomStore.checkAllCharacters(chracterStoreArray_ID);
		_dataManager.SetCharacterData(chracterArrayList,StoreCharacter_AlreadyPurchased);

		_chUnlockedList=_dataManager.GetCharacterData(chracterArrayList);
	}

	/// <summary>
	/// After a restore, refreshes the centre's labels and purchase state.
	/// </summary>
	void OnRestorePurchases_BTNCharacterSel(){
		loadItemsData ();
        setTheCharacterGoldPrice(currentCenter);
	}


    /// <summary>
    /// Spawns each character. Indices 0-6 go to their slots, and the rest wait 300 units right of
    /// slot 6 until scrolling brings them in. The original scale is saved in AllLocalScales before
    /// doubling, and every clone is rotated and put on layer 8.
    /// </summary>
    void populateaCharacterList(){
        Quaternion startRot = Quaternion.Euler(270f,90f,0f);
        LoadedCharacters=new List<GameObject>();
        AllLocalScales=new List<Vector3>();
        for(int i=0;i<chracterArrayList.Length;i++){
            Vector3 startPos;
            if(i<InventoryPos.Length){
                startPos= new Vector3(InventoryPos[i].x,InventoryPos[i].y,InventoryPos[i].z);
            }else{
                startPos= new Vector3((InventoryPos[InventoryPos.Length-1].x+300f),InventoryPos[InventoryPos.Length-1].y,InventoryPos[InventoryPos.Length-1].z);
            }
            GameObject _charClone = Instantiate(Resources.Load("GameHeros"+chracterArrayList[i]),startPos, Quaternion.identity) as GameObject;

            PlayerPrefabDataHolder _charData=_charClone.GetComponentInChildren<PlayerPrefabDataHolder>();
            AllCharData.Add(_charData);

            AllLocalScales.Add( _charClone.transform.localScale);
            
            _charClone.transform.rotation=startRot;
             if(i!=3){
                _charClone.transform.localScale=_charClone.transform.localScale*_scaleFactor;
                _charClone.layer=8;

            }else{
                // Index 3 starts in the centre, so its price and name fill the labels.
                setTheCharacterGoldPrice(3);
                CharacterName_3DText_S.Text=_charData.Name;
                _charClone.transform.localScale=_charClone.transform.localScale*_scaleFactor;
                _charClone.layer=8;
            }
            LoadedCharacters.Add(_charClone);
        }

        // Starts the centre spin for the first centre character.
        animateCenterCharacter(3);
    }

    /// <summary>
    /// Example: price 500 and locked gives "500 coins To Unlock", sets currentGoldPriceTag to 500
    /// and sets Can_We_Purchase to true. Price 0 or an unlocked character gives
    /// "Available"/"Select" and leaves Can_We_Purchase false, so the buy button selects the hero
    /// instead. itemID is updated in every case.
    /// </summary>
    void setTheCharacterGoldPrice(int chNumInArray){
        Can_We_Purchase=false;

        int _goldPrice = AllCharData [chNumInArray].GoldPrice;
        bool _bUnlocked = _chUnlockedList [chracterArrayList[chNumInArray]];
        itemID=chracterStoreArray_ID[chNumInArray];
        if(_goldPrice>0 && !_bUnlocked){
            GoldPrice_3DText_S.Text=_goldPrice.ToString()+" coins\n To Unlock";
            BuyNow_3DText_S.Text=(" Or Get it \nNow");
            currentGoldPriceTag=_goldPrice;
            itemPathToBuy= chracterArrayList[chNumInArray];
            Can_We_Purchase=true;
        }else if(_goldPrice==0 || _bUnlocked){
            GoldPrice_3DText_S.Text=("Available");
            BuyNow_3DText_S.Text=("Select");
            itemPathToBuy= chracterArrayList[chNumInArray];
        }
    }


    /// <summary>
    /// Removes each handler that Start added.
    /// </summary>
    void OnDisable(){
        CrossingEvents.OnSetActiveCamera-=OnSetActiveCamera;
        CrossingEvents.OnLeftArrowCharacterSel-=OnLeftArrowCharacterSel;
        CrossingEvents.OnRightArrowCharacterSel-=OnRightArrowCharacterSel;
        CrossingEvents.OnRestorePurchases_BTNCharacterSel-=OnRestorePurchases_BTNCharacterSel;
		CrossingEvents.OnBackKeyPress-=OnBackKeyPressed;
		CrossingEvents.OnBackButtonCharacterSel-=OnBackKeyPressed;
    }


	/// <summary>
	/// Locks first so a second press cannot load the scene twice. StopAllCoroutines also halts
	/// makeClassReady if setup is still running.
	/// </summary>
	void OnBackKeyPressed(){
		if(!button_anim_isOn){
			button_anim_isOn=true;
			StopAllCoroutines();
			Application.LoadLevel("game_startMenu");
		}
	}


	// Update is called once per frame
	void Update () {
		// Touch waits for setup to finish, so taps never reach characters or slots that don't
		// exist yet.
		if(Class_IS_Ready){
			UpdateTouch();
		}
	}




	// when we touch a 3D object all these functions 
	// get called.. OnTouch3DBegin, OnTouch3D , OnTouch3DEnd..etc..
	// look at touch manager functions.....
	// Same way we get functions here too...

	void OnTouch3DBegin(RaycastHit raycastHitInfo){
		string name = string.Empty;
        if(raycastHitInfo.collider){
			name = raycastHitInfo.collider.gameObject.name;
		}

		// Below is just a simple script using the custom 
		// the name i.e the name of the 3d object we touched to do some of the below animation...
		// You can do anything that you want Im just doing this for my 
		// purpose but this script or component can be used for anything...

        if(name=="BigOrangeBTN_Buy" && !button_anim_isOn){
			// A store purchase happens only for a locked, priced character with a real store ID,
			// and the result returns through OnPurchaseIs_Success. In every other case the button
			// selects the hero.
			if(itemID.Length>0 && itemID!="free" && Can_We_Purchase){
				// With DontRequireReceiver, nothing is raised if no component on this object
				// handles the message.
				this.gameObject.SendMessage ("purchaseThisItem", itemID, SendMessageOptions.DontRequireReceiver);
			}else if(itemID=="free" || !Can_We_Purchase){
				selectTheHero (itemPathToBuy);
			}
        }else if(name=="BlueBTN_unlockWithGoldCoin" && !button_anim_isOn){
            if(Can_We_Purchase){
                unlockWithGoldCoin();
            }
        }else if(name=="RightBTN" && !button_anim_isOn){
            CrossingEvents.OnRightArrowCharacterSelFunc();

        }else if(name=="LeftBTN" && !button_anim_isOn){
            CrossingEvents.OnLeftArrowCharacterSelFunc();
        }else if(name=="BackBTN" && !button_anim_isOn){
            CrossingEvents.OnBackButtonCharacterSelFunc();
        }else if(name=="BlueBTN_Restore" && !button_anim_isOn){
			this.gameObject.SendMessage ("restoreAllItems", SendMessageOptions.DontRequireReceiver);
		}
	}

	//wee need to reload items... and mark them unclocked...
	void OnPurchaseIs_Success(){
		loadItemsData ();
		setTheCharacterGoldPrice(currentCenter);
	}



    /// <summary>
    /// Makes one full 360° turn around y every 3 seconds, repeated forever. The ID lets
    /// moveCharacters_LeftOrRight kill this spin when the centre changes.
    /// </summary>
    void animateCenterCharacter(int i){
        HOTween.To(LoadedCharacters [i].transform, 3f, new TweenParms()
            .Prop("eulerAngles",new Vector3(LoadedCharacters [i].transform.eulerAngles.x,(LoadedCharacters [i].transform.eulerAngles.y+360f),LoadedCharacters [i].transform.eulerAngles.z))
            .Loops(-1, LoopType.Restart)
            .Id("ch_center_rotating")
            .Ease(EaseType.Linear));
    }

    /// <summary>
    /// Needs enough gold. With 800 gold and a price of 500, 500 is taken, the character is saved as
    /// unlocked and the counter shows 300. With less gold, nothing happens.
    /// </summary>
    void unlockWithGoldCoin(){
        if(Can_We_Purchase && !button_anim_isOn){

            if(_dataManager.GetGameGold()>=currentGoldPriceTag){
                button_anim_isOn=true;
                _dataManager.UseGameGold(currentGoldPriceTag);
                _dataManager.UnlockACharacter(itemPathToBuy);
                _chUnlockedList[itemPathToBuy]=true;
                // Clearing this stops a second tap from charging again.
                Can_We_Purchase=false;

                _gold_scriptEasyFont.Text =string.Format("{0:00}",_dataManager.GetGameGold());

                GoldPrice_3DText_S.Text=("Available");
                BuyNow_3DText_S.Text=("Select");

                button_anim_isOn=false;

            }
        }

    }

    /// <summary>
    /// Saves the choice and then raises the back event. The lock is set only afterwards, because
    /// OnBackKeyPressed, which subscribes to that event, returns early while the lock is on.
    /// </summary>
    void selectTheHero(string charPath){
        if(!button_anim_isOn){
            _dataManager.SetSelectCurrentCharacter(charPath);
            CrossingEvents.OnBackButtonCharacterSelFunc();
            button_anim_isOn=true;
        }
    }

    void OnSetActiveCamera(){
        _mainCam = Camera.main;
    }

	void setClassIsReady(){
		Class_IS_Ready=true;
	}

    /// <summary>
    /// Turns the arrow 30° (negative for right) over 0.1 s and back once, using a yoyo loop.
    /// </summary>
    void arrowFuncBTN(Transform _tr,TOUCH_DIR _arrowDir){
        if(_arrowDir==TOUCH_DIR.RIGHT){
            _arrowAnimAngle=-30;
        }else if(_arrowDir==TOUCH_DIR.LEFT){
            _arrowAnimAngle=30;
        }
        HOTween.To(_tr, 0.1f, new TweenParms()
                   .Prop("eulerAngles",new Vector3(_tr.eulerAngles.x,(_tr.eulerAngles.y+_arrowAnimAngle),_tr.eulerAngles.z))
                   .Loops(2, LoopType.Yoyo)
                   .Id("arrow_tween")
                   .Ease(EaseType.EaseInOutBack)
                   .OnComplete(delegate() {
        }));
    }

    /// <summary>
    /// resetValueAnim releases the lock 0.3 s later, so rapid taps are dropped. At index 0 the
    /// arrow still animates but no character moves.
    /// </summary>
    void OnLeftArrowCharacterSel(){
        if(!button_anim_isOn){
            button_anim_isOn=true;
            Invoke("resetValueAnim",0.3f);
            arrowFuncBTN(leftArrow,TOUCH_DIR.LEFT);
            if(currentNum>0){
                // Pre-decrement passes the new centre index on.
                int _n=--currentNum;
                moveCharacters_LeftOrRight(_n,Direction_Crossy.LEFT);
            }
        }
    }



    void OnRightArrowCharacterSel(){
        if(!button_anim_isOn){
            button_anim_isOn=true;
            Invoke("resetValueAnim",0.3f);
            arrowFuncBTN(rightArrow,TOUCH_DIR.RIGHT);
            if(currentNum<LoadedCharacters.Count-1){
                int _n=++currentNum;
                moveCharacters_LeftOrRight(_n,Direction_Crossy.RIGHT);
            }
        }
    }

    int[] curArray;
    /// <summary>
    /// Both directions subtract 3, so _dir does not change the layout. curArray always holds
    /// newNum-3 through newNum+3, one character index per slot. Example: newNum 4 gives 1..7, with
    /// 4 in slot 3.
    /// </summary>
    void moveCharacters_LeftOrRight(int newNum,Direction_Crossy _dir){
        if(_dir==Direction_Crossy.RIGHT){
            newNum-=3;
        }else if(_dir==Direction_Crossy.LEFT){
            newNum-=3;
        }
        int _newInt=newNum+3;
        Quaternion startRot = Quaternion.Euler(270f,90f,0f);
        curArray=new int[7];
        for(int i=0;i<7;i++){
            curArray[i]=newNum++;
        }

        // The neighbours just outside the window are snapped 200 units beyond the end slots.
        // Example: with newNum 4, index 0 goes left and index 8 goes right, ready to slide in on
        // the next step.
        int _left=curArray[0]-1;
        int _right=curArray[6]+1;

        Vector3 left=InventoryPos[0]+(200f*Vector3.left);
        Vector3 right=InventoryPos[6]+(200f*Vector3.right);

        if(_left>=0){
            LoadedCharacters[_left].transform.position=left;
        }
        if(_right<LoadedCharacters.Count){
            LoadedCharacters[_right].transform.position=right;
        }

        // Stops the old centre's spin before the new centre starts spinning.
        HOTween.Kill("ch_center_rotating");
        for(int i=0;i<7;i++){
            // Indices outside the list leave their slot empty; for example, with the centre at 1,
            // slots 0 and 1 hold -2 and -1.
            if(curArray[i]>=0 && curArray[i]<LoadedCharacters.Count){
                if(i==3){
                    currentCenter=curArray[i];

                    setTheCharacterGoldPrice(curArray[i]);
                    animateCenterCharacter(curArray[i]);
                    CharacterName_3DText_S.Text=AllCharData[curArray[i]].Name;
                }

                // Resets the rotation so the old centre doesn't keep the angle where its spin
                // stopped.
                LoadedCharacters [curArray[i]].transform.rotation=startRot;
                HOTween.To(LoadedCharacters [curArray[i]].transform, 0.25f, new TweenParms()
                    .Prop("position",new Vector3(InventoryPos[i].x,InventoryPos[i].y,InventoryPos[i].z))
                    .Loops(1, LoopType.Yoyo)
                    .Id("ch")
                    .Ease(EaseType.Linear));
            }
        }

    }

    /// <summary>
    /// Invoked 0.3 s after an arrow press to release the input lock.
    /// </summary>
    void resetValueAnim(){
        button_anim_isOn=false;
    }
}
