/*
 * Runs one NGUI list entry: it creates a hero model from a path list by index, shows the model's
 * gold price and name, and reacts to the OnItemPressed broadcast. The item whose path matches the
 * pressed name shows its highlight and spins, and every other item clears its highlight and stops
 * spinning. CreateAll sets is_started, and press, hover and spin wait for it. Start must run
 * before the highlight handlers, because it fetches blueHighlight. Off-screen trigger colliders
 * deselect the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------
//      NGUI_CharacterItemS
//------------------------

public class NGUI_CharacterItemS : MonoBehaviour {
    /// <summary>
    /// Holds the created character's resource path once createCharacter runs. OnItemPressed
    /// compares its names against this value to choose which item is highlighted.
    /// </summary>
    public string itemName="name";
    private string[] setTest;

	private string _itemBilling_ID = string.Empty;
    private PlayerPrefabDataHolder _charItemData;
    private int _itemGoleprice;
    private UILabel GoldPriceLabel;
    private UILabel CharNameLabel;
    private bool isHighlighted=false;
    private UISprite blueHighlight;
    private Color32 _startColor;

    /// <summary>
    /// ChracterIntArray indexes this list. Each path is appended to "GameHeros" for Resources.Load,
    /// and its second segment picks charSetNumber.
    /// </summary>
    public static string[] chracterArrayList_Path={
        "/setHero01/Princes",
        "/setHero01/Bunny_pink",
        "/setHero01/blue_frog",
        "/setHero03/zombie",
        "/setHero03/pumpkin",
        "/setHero03/monster",
        "/setHero03/beetle",
        "/setHero01/green_frog",
        "/setHero01/red_frog",
        "/setHero01/sheep",
        "/setHero01/Dog1_lightBrown",
        "/setHero01/Dog2_small_grey",
        "/setHero01/Dog3_small_pink",
        "/setHero01/Dog4_small_white",
        "/setHero01/Viking_main",
        "/setHero01/viking02",
        "/setHero01/viking_green",
        "/setHero01/jungle_lady",
        "/setHero01/Ape_lightBrown",
        "/setHero01/Ape_darkBrown",
        "/setHero01/Ape_grey",
        "/setHero01/evil_wizard",
        "/setHero01/fire_wizard",
        "/setHero01/zombie_wizard",
        "/setHero01/sea_wizard",
        "/setHero01/Paolo",
        "/setHero01/FemaleAmazon",
        "/setHero01/Cyres",
        "/setHero01/Changez_Khan",
        "/setHero01/Bunny_cyan",
        "/setHero01/Bunny_orange",
        "/setHero01/Bruno",
        "/setHero01/bluejay",
        "/setHero01/green_duck",
        "/setHero01/robot",
        "/setHero01/swan",
        "/setHero01/teddy",
        "/setHero01/teddy_blue",
        "/setHero01/teddy_light",
        "/setHero01/teddy_pink",
        "/setHero01/yellow_duck",
        "/setHero02/classy_polar_teddy",
        "/setHero02/classy_teddy",
        "/setHero02/red_dice",
        "/setHero02/white_dice",
        "/setHero02/black_dice",
        "/setHero02/ghost",
        "/setHero02/witch_purple",
        "/setHero02/witch_fancy",
        "/setHero02/blue_parrot",
        "/setHero02/blue_unicorn",
        "/setHero02/brown_camel",
        "/setHero02/brown_horse",
        "/setHero02/brown_lama",
        "/setHero02/brown_snail",
        "/setHero02/bull",
        "/setHero02/desert_camel",
        "/setHero02/forest_snail",
        "/setHero02/gold_unicorn",
        "/setHero02/grey_horse",
        "/setHero02/jungle_parrot",
        "/setHero02/milk_cow",
        "/setHero02/pink_unicorn",
        "/setHero02/red_snail",
        "/setHero02/spotty_horse",
        "/setHero02/stallion",
        "/setHero02/white_camel",
        "/setHero02/white_horse",
        "/setHero02/white_lama",
        "/setHero02/white_unicorn",
        "/setHero02/alien",
        "/setHero02/alien_blue",
        "/setHero02/penguin",
        "/setHero02/baby_penguin",
        "/setHero02/brown_bear",
        "/setHero02/chicken",
        "/setHero02/chicken_2",
        "/setHero02/jet_packer",
        "/setHero02/jet_packer_black",
        "/setHero02/lion01",
        "/setHero02/ninja_black",
        "/setHero02/ninja_white",
        "/setHero02/ninja_red",
        "/setHero02/owl",
        "/setHero02/owl_1",
        "/setHero02/owl_2",
        "/setHero02/owl_3",
        "/setHero02/panda",
        "/setHero02/giraffe",
        "/setHero02/pigeon_2",
        "/setHero02/pigeon",
        "/setHero02/pink_pig",
        "/setHero02/polar_bear",
        "/setHero02/snow_owl"

    };
    public static string[] Lotto_ChArrayList_Path={
        "/setHero01/Princes",
        "/setHero01/Bunny_pink",
        "/setHero01/blue_frog",
        "/setHero01/green_frog",
        "/setHero01/red_frog",
        "/setHero01/sheep",
        "/setHero01/Dog1_lightBrown",
        "/setHero01/Dog2_small_grey",
        "/setHero01/Dog3_small_pink",
        "/setHero01/Dog4_small_white",
        "/setHero01/Viking_main",
        "/setHero01/viking02",
        "/setHero01/viking_green",
        "/setHero01/jungle_lady",
        "/setHero01/Ape_lightBrown",
        "/setHero01/Ape_darkBrown",
        "/setHero01/Ape_grey",
        "/setHero01/evil_wizard",
        "/setHero01/fire_wizard",
        "/setHero01/zombie_wizard",
        "/setHero01/sea_wizard",
        "/setHero01/Paolo",
        "/setHero01/FemaleAmazon",
        "/setHero01/Cyres",
        "/setHero01/Changez_Khan",
        "/setHero01/Bunny_cyan",
        "/setHero01/Bunny_orange",
        "/setHero01/Bruno",
        "/setHero01/green_duck",
        "/setHero01/robot",
        "/setHero01/swan",
        "/setHero01/teddy",
        "/setHero01/teddy_blue",
        "/setHero01/teddy_light",
        "/setHero01/teddy_pink",
        "/setHero01/yellow_duck",
        "/setHero02/red_dice",
        "/setHero02/white_dice",
        "/setHero02/black_dice",
        "/setHero02/ghost",
        "/setHero02/witch_purple",
        "/setHero02/brown_horse",
        "/setHero02/brown_lama",
        "/setHero02/bull",
        "/setHero02/desert_camel",
        "/setHero02/forest_snail",
        "/setHero02/grey_horse",
        "/setHero02/jungle_parrot",
        "/setHero02/milk_cow",
        "/setHero02/spotty_horse"

    };

    /// <summary>
    /// Index into chracterArrayList_Path for this item. It is also reported when the item enters
    /// the right off-screen trigger.
    /// </summary>
    public int ChracterIntArray;
	
	public string ItemBilling_ID{
		get{
			return _itemBilling_ID;
		}
		set{
			_itemBilling_ID=value;
		}
	}

    public bool IsHighlighted{
        get{
            return isHighlighted;
        }
        private set{
            isHighlighted=value;
        }
    }

    private GameObject CharacterCreated;

    [HideInInspector]
    public int charSetNumber=1;
	/// <summary>
	/// Must be called before the item reacts to anything, because is_started gates press, hover and
	/// spin. If the index is out of range, no character is created and the labels keep their
	/// existing text.
	/// </summary>
	public void CreateAll(){
		createCharacter(ChracterIntArray);

        GoldPriceLabel=transform.FindChild("UILabel_gold").GetComponent<UILabel>();

        CharNameLabel=transform.FindChild("UILabel_name").GetComponent<UILabel>();

        if(CharacterCreated!=null){
            GoldPriceLabel.text =_charItemData.GoldPrice.ToString()+" Golds";  
            CharNameLabel.text=_charItemData.Name;
        }

        is_started=true;
	}
    private bool is_started=false;

    string rotateAnimID = string.Empty;
    /// <summary>
    /// Both handlers share one event. Per broadcast, only one of them can act for a given item,
    /// since one needs itemName == name and the other needs itemName != name.
    /// </summary>
    void OnEnable () {
        CrossingEvents.OnItemPressed+=TurnOff_HighLight;
        CrossingEvents.OnItemPressed+=TurnOn_HighLight;
    }

    /// <summary>
    /// Saves the highlight colour and then hides the highlight by setting it to clear.
    /// TurnOn_HighLight later restores the saved colour.
    /// </summary>
    void Start () {
        blueHighlight = transform.FindChild("blue_highlight").GetComponent<UISprite>();
        _startColor=blueHighlight.color;
        blueHighlight.color=Color.clear;
    }

    void OnDisable(){
        StopAllCoroutines();
        CrossingEvents.OnItemPressed-=TurnOn_HighLight;
        CrossingEvents.OnItemPressed-=TurnOff_HighLight;
    }
    private Transform _model3D;
    private Quaternion _model3DStartRotation;
	
    /// <summary>
    /// Local scale and position of the created model under this item.
    /// </summary>
    Vector3 prefabScale=new Vector3(4.5f,4.5f,4.5f);
	Vector3 prefabPos=new Vector3(12.47f,-53.14f,-193.85f);
    /// <summary>
    /// Example: "/setHero02/giraffe" splits into "", "setHero02" and "giraffe", so setTest[1] gives
    /// charSetNumber 2, and the giraffe gets half scale (2.25).
    /// </summary>
    void createCharacter(int arrayItem){


        if(arrayItem<chracterArrayList_Path.Length){

            bool isItGiraffe=false;
            if(chracterArrayList_Path[arrayItem]=="/setHero02/giraffe"){

                isItGiraffe=true;
            }


           setTest=chracterArrayList_Path[arrayItem].Split(new char[]{'/'});
            if(setTest.Length>1){
            if(setTest[1]=="setHero02"){
                charSetNumber=2;

            }else if(setTest[1]=="setHero01"){
                charSetNumber=1;
            }else if(setTest[1]=="setHero03"){
                charSetNumber=3;
            }
            }


            CharacterCreated = Instantiate(Resources.Load("GameHeros"+chracterArrayList_Path[arrayItem]),Vector3.zero, Quaternion.identity) as GameObject;

            CharacterCreated.transform.parent=gameObject.transform;


            if(!isItGiraffe){
				CharacterCreated.transform.localScale=prefabScale;
            }else{
				CharacterCreated.transform.localScale=prefabScale*0.5f;
            }
            CharacterCreated.transform.localPosition=prefabPos;
            // Keeps the prefab's x angle, turns it to face y 80 and tilts z by -12.
            CharacterCreated.transform.rotation=Quaternion.Euler (CharacterCreated.transform.eulerAngles.x, 80f, CharacterCreated.transform.eulerAngles.z-12f);
            _charItemData=CharacterCreated.transform.GetComponentInChildren<PlayerPrefabDataHolder>();
            ItemBilling_ID=_charItemData.billing_id;
            _itemGoleprice=_charItemData.GoldPrice;
            _model3D=_charItemData.gameObject.transform;
            // Saved so resetRotation can tween the model back after it spins.
            _model3DStartRotation=_model3D.transform.rotation;
            

            itemName=chracterArrayList_Path[arrayItem];
            rotateAnimID="rotateID"+gameObject.GetHashCode()+itemName.GetHashCode();
        }
       

    }

    /// <summary>
    /// "Select" is the text that OnPressingDown checks when deciding to broadcast a price of 0.
    /// </summary>
    void setUnlocked(Material mat){
        GoldPriceLabel.text ="Select";
        SetMaterialColor(mat);
    }
    void SetMaterialColor(Material mat){
        if(_model3D!=null){
            _model3D.renderer.material=mat;
        }
    }
    /// <summary>
    /// True while the model is at its start rotation. rotate3DModel clears it, and resetRotation's
    /// tween sets it again when it completes.
    /// </summary>
    bool is_reseted=true;

    /// <summary>
    /// Skips the tween if the model never turned.
    /// </summary>
    void resetRotation(){
        if(!is_reseted){
            HOTween.To(_model3D,0.2f, new TweenParms()
                .Prop("rotation",_model3DStartRotation)
                .Loops(1,LoopType.Yoyo)
                .OnComplete(delegate() {
                    is_reseted=true;
                }));
        }
    }

    /// <summary>
    /// Turns the model about its forward axis at 165° per second until stopItemAnimation stops it.
    /// </summary>
    IEnumerator rotate3DModel(){
        while(true){
            if(is_reseted){
                is_reseted=false;
            }
            _model3D.Rotate (Vector3.forward * (Time.deltaTime * 165f));
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Started by name so that StopCoroutine("rotate3DModel") can stop it.
    /// </summary>
    void startItemAnimation(){
        if(is_started){
            StartCoroutine("rotate3DModel");
        }
    }
    void stopItemAnimation(){
        if(is_started){
            StopCoroutine("rotate3DModel");
            resetRotation();
        }
    }

    /// <summary>
    /// Only the item whose itemName matches the pressed name lights up and spins. An item that is
    /// already highlighted ignores repeated presses.
    /// </summary>
    void TurnOn_HighLight(string name, int p){
        if(!isHighlighted && itemName==name){
			startItemAnimation();
			blueHighlight.color=_startColor;		
            isHighlighted=true;
        }
    }

    void TurnOff_HighLight(string name, int p){
        if(isHighlighted && itemName!=name){
			stopItemAnimation();
            isHighlighted=false;
			blueHighlight.color=Color.clear;	
        }
    }
	/// <summary>
	/// Fetches the labels itself, so it works even before CreateAll has run.
	/// </summary>
	public void TurnOffAll(){
        GoldPriceLabel=transform.FindChild("UILabel_gold").GetComponent<UILabel>(); 
        CharNameLabel=transform.FindChild("UILabel_name").GetComponent<UILabel>();
        GoldPriceLabel.enabled=false; 
        CharNameLabel.enabled=false; 
	}

    public void OnPressingDown () {
        // Ignored until CreateAll has run and while the market or settings panel is showing.
        if (is_started && !startMenuManager.IS_MARKET_SHOWING && !startMenuManager.IS_SETTING_SHOWING) {
            blueHighlight.color = Color.clear;
            blueHighlight.color = _startColor;
            // An unlocked item broadcasts a price of 0.
            if (GoldPriceLabel.text == "Select") {
                CrossingEvents.OnItemPressedFunc (itemName, 0);
            } else {
                CrossingEvents.OnItemPressedFunc (itemName, _itemGoleprice);
            }
        }
    }

    public void OnHoveringOver () {
        if (is_started && !startMenuManager.IS_MARKET_SHOWING && !startMenuManager.IS_SETTING_SHOWING) {
            CrossingEvents.OnItemHoverOverFunc (itemName, _itemGoleprice);
        }
    }

    public void OnHoveringOut () {
        if (is_started) {
        }
    }


    /// <summary>
    /// At either off-screen edge, "off_screen" differs from itemName, so the highlight turns off
    /// and a deselection is broadcast. The right edge also reports this item's index as a string.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag=="off_screen_item_left"){
            TurnOff_HighLight("off_screen",0);
            CrossingEvents.OnItemDeselectedFunc("none",0);
        }else if(other.gameObject.tag=="off_screen_item_right"){
            CrossingEvents.OnItemNumInTableFunc(ChracterIntArray.ToString(),0);
            TurnOff_HighLight("off_screen",0);
            CrossingEvents.OnItemDeselectedFunc("none",0);
        }
    }
}
