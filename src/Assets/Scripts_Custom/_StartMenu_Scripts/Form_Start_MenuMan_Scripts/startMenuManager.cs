/*
 * Drives the start menu scene. At Start it subscribes to the shared CrossingEvents events and runs
 * a list of setup steps one per frame: load saved gold, score, settings and the selected
 * character; build the settings panel; spawn the character; capture overlay colours; pick the
 * other-games link; start the promo ad and lotto label. Menu buttons route through the events into
 * handlers that share the flags IS_MARKET_SHOWING, IS_SETTING_SHOWING, CAN_TOUCH_MENU and
 * IS_HandlingTouch, so the market, settings panel and play button don't act at once. Gold changes
 * are written through GameDataManager and echoed to the gold label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class startMenuManager : TouchManagerLogic {

	/// <summary>
	/// Created in LoadData, the first setup step; handlers that read or write saved data need that
	/// step to have run.
	/// </summary>
	private GameDataManager _dataManager = null;
	public UISprite MessageBox_UISprite;
	UILabel MessageBox_UILabel = null;
	/// <summary>
	/// True while the message box is fading in, holding or fading out, so a second message restarts
	/// the fade instead of starting a parallel one.
	/// </summary>
	private bool _isMessageShowing = false;


	private string cur_Character = "";
	GameObject _cur_charObject = null;

	public GameObject SpawnCube = null;
	/// <summary>
	/// Only a fallback; Start replaces it with SpawnCube's position before the character is
	/// spawned.
	/// </summary>
	private Vector3 _spawnPoint = new Vector3(-284.1504f, 163.7055f, -104.9494f);
	private float _w = 0;
	private float _h = 0;
	private float _newFontSize = 0;

	public UILabel GoldCoinNum = null;
	public UILabel BestScoreNum = null;

	public Transform Play_Button = null;
	/// <summary>
	/// Setup steps that createScene runs in list order, one per frame. Later steps read what
	/// earlier ones load, so reordering can break them.
	/// </summary>
	List<System.Action> Scene_FunctionList = null;
	/// <summary>
	/// Static, so its value is shared by every instance and survives scene loads until something
	/// resets it.
	/// </summary>
	public static bool IS_MARKET_SHOWING = false;

	public UISprite ColorTransitionSprite = null;
	/// <summary>
	/// Set by getSomeData: startColor is the transition sprite's colour at full alpha, endColor its
	/// colour as authored.
	/// </summary>
	Color startColor = Color.clear,endColor = Color.clear;

	Color messageBoxStartColor = Color.clear,messageBoxEndColor = Color.clear;

	public List<Camera> SceneCameraList = null;
	public List<UIDragCamera> SceneDragCameraUIList = null;
	List<UICamera> SceneCameraUIList = null;
	public List<GameObject> SceneGameObjectList = null;
	[Header("Market Camera")]
	public Camera BigMarketCamera;
	UICamera BigMarketCameraUI;
	public GameObject[] BigMarket_GameObject;
	public UISprite exitButtonSprite;
	/// <summary>
	/// Checked by play, lotto, market, settings and character handlers; HideGalnorix_AdsFunc sets
	/// it back to true.
	/// </summary>
	bool CAN_TOUCH_MENU = true;
	/// <summary>
	/// Set once play is pressed and never cleared, since the scene is replaced when the button
	/// tween ends; blocks a second tap from starting another load.
	/// </summary>
	bool IS_HandlingTouch = false;

	private bool _canWePlayLotto = false;
	private bool _lotto_BTN_isReady = false;
	[Header("Lotto GameObject")]
	public GameObject Lotto_NGUILebel;
	public ParticleSystem Celeb_FX2D;

	public static bool IS_SETTING_SHOWING = false;
	private bool _audioSetting_on = false;
	private bool _musicSetting_on = false;
	[Header("Game Setting Objects")]
	public UIWidget Game_Setting_G;
	List<Collider> setting_BTN_colliders = null;
	UISprite _audio_setting_img = null;
	UISprite _music_setting_img = null;
	/// <summary>
	/// White at alpha 100 of 255, used to dim a settings icon that is switched off.
	/// </summary>
	Color32 off_color;

	[Header("Restore Button")]
	public GameObject Restore_BTN;

	[Header("Other Games")]
	public GameObject Galnorix_AD_Obj;
	/// <summary>
	/// Four alpha tweens and their sprites, indexed 0 to 3 in the order they were found, that cycle
	/// the promo images.
	/// </summary>
	TweenAlpha[] ScaryTwArr;
	UISprite[] ScarySpriteArr;
	public GameObject OtherGameDisableBTN;
	private bool _showGalnorix_Ads = false;
	public static bool HasShownGalnorix_Ads = false;
	public UILabel StoreLabel;
	public GameObject OtherGamesSection;
	private string otherGameStr = "";
	public GameObject RatingButton;
	public Store_Type StoreTypeCur = Store_Type.None;

	/// <summary>
	/// Last setup step. It shows the banner, schedules showLottoImage 0.2 seconds later, and builds
	/// the promo panel.
	/// </summary>
	private void createAd ()
	{
			CrossingEvents.On_Admob_ShowBannerFunc();
			Invoke("showLottoImage",0.2f);
			setup_galnorix_ads ();
	}

	#region Other Games Ads
	/// <summary>
	/// Acts only while the promo is marked as showing; it hides and destroys the ad object and
	/// re-enables menu touches.
	/// </summary>
	public void HideGalnorix_AdsFunc()
	{
		if(_showGalnorix_Ads)
		{
			Galnorix_AD_Obj.SetActive(false);
			OtherGameDisableBTN.SetActive(false);
			Destroy(Galnorix_AD_Obj);
			_showGalnorix_Ads = false;
			CAN_TOUCH_MENU = true;
		}
	}
	/// <summary>
	/// Closes the promo and opens the store page for the current store type; other store types do
	/// nothing.
	/// </summary>
	public void Galnorix_AdsAction()
	{
		if (StoreTypeCur == Store_Type.Amazon)
		{
			HideGalnorix_AdsFunc();
			Application.OpenURL("https://shop.example/Nights-Evil-Clowns-Full");
		}
		else if (StoreTypeCur == Store_Type.Google)
		{
			HideGalnorix_AdsFunc();
			Application.OpenURL("https://apps.example/details?id=com.example.evilclowns.demo");
		}
	}
	/// <summary>
	/// onFinished callback of promo tween arrNum. It hides that image, shows the next one and
	/// restarts that image's tween, wrapping 3 back to 0. For example, when tween 1 ends, sprite 2
	/// becomes visible at full alpha, and its tween fires again after its 2 second delay.
	/// </summary>
	private void Zo_TweenImageAds(int arrNum)
	{
		Debug.Log(arrNum + " alpha tween");
		ScarySpriteArr[arrNum].gameObject.SetActive(false);
		if(arrNum < 3)
		{
			arrNum++;
		}
		else if(arrNum == 3)
		{
			arrNum = 0;
		}
		ScarySpriteArr[arrNum].gameObject.SetActive(true);
		ScarySpriteArr[arrNum].alpha = 1.0f;
		ScaryTwArr[arrNum].ResetToBeginning();
		ScaryTwArr[arrNum].enabled = true;
	}
	/// <summary>
	/// Runs once per session: the static HasShownGalnorix_Ads makes later scene loads hide the
	/// promo immediately.
	/// </summary>
	private void setup_galnorix_ads()
	{
		if(HasShownGalnorix_Ads)
		{
			HideGalnorix_AdsFunc();
			return;
		}
		Galnorix_AD_Obj.SetActive(true);
		// Store logos and the image cycle are only set up for these two store types.
		if(StoreTypeCur == Store_Type.Amazon || StoreTypeCur == Store_Type.Google)
		{
			TweenScale[] _logoTweens = Galnorix_AD_Obj.GetComponentsInChildren<TweenScale>();
			string _storeLogoName = string.Empty;
			if(StoreTypeCur == Store_Type.Amazon)
			{
				_storeLogoName = "logo_amz";
				StoreLabel.text = "Our New Horror Game";
			}
			else if(StoreTypeCur == Store_Type.Google)
			{
				_storeLogoName = "logo_google";
			}
			foreach(TweenScale _ts in _logoTweens)
			{
				// Among children with a TweenScale and the "tree_trunk" tag, every one except the
				// logo chosen above is switched off.
				if(_ts.gameObject.tag == "tree_trunk" && _ts.gameObject.name != _storeLogoName)
					_ts.gameObject.SetActive(false);
			}
			TweenAlpha[] _alphaTweens = Galnorix_AD_Obj.GetComponentsInChildren<TweenAlpha>();
			// Four slots, so the ad object is expected to carry exactly four tweens named "1s" to
			// "4s".
			ScaryTwArr = new TweenAlpha[4];
			ScarySpriteArr = new UISprite[4];
			int _index = 0;
			foreach(TweenAlpha _ta in _alphaTweens)
			{
				if(_ta.name == "1s" || _ta.name == "2s" || _ta.name == "3s" || _ta.name == "4s")
				{
					ScaryTwArr[_index] = _ta;
					ScarySpriteArr[_index] = _ta.gameObject.GetComponent<UISprite>();
					// Each image fades in 0.1 seconds after a 2 second delay, so an image changes
					// roughly every 2.1 seconds.
					ScaryTwArr[_index].duration = 0.1f;
					ScaryTwArr[_index].delay = 2.0f;
					EventDelegate _onFinished = new EventDelegate(this, "Zo_TweenImageAds");
					// Binds the tween's own index as the callback argument, so Zo_TweenImageAds
					// knows which image just finished.
					_onFinished.parameters[0].value = _index;
					EventDelegate.Set(_ta.onFinished, _onFinished);
					// Only the first image starts visible; the others are revealed in turn by the
					// callback chain.
					if(_index > 0)
						_ta.gameObject.SetActive(false);
					_index++;
				}
			}
			// Starts the cycle; every later step is driven by onFinished callbacks.
			ScaryTwArr[0].enabled = true;
			HasShownGalnorix_Ads = true;
			_showGalnorix_Ads = true;
		}
	}
	private void ShowGalnorix_AdsFunc()
	{
	}
	#endregion

	/* ###   Intialize the scene   ### */
	void Start()
	{
		// Clears any banner left from a previous scene before caching a new one; createAd shows it
		// later.
		CrossingEvents.On_Admob_DestroyBannerFunc();
		CrossingEvents.On_Admob_CacheBannerFunc ();
		PlayerManagerOpt.LoadLottoCharacter = false;
		RuntimePlatform _plateform = Application.platform;
		// The exit button is kept only on the desktop players and the Windows editor listed here.
		if (_plateform != RuntimePlatform.WSAPlayerX86
			&& _plateform != RuntimePlatform.WindowsEditor
			&& _plateform != RuntimePlatform.OSXPlayer
			&& _plateform != RuntimePlatform.WindowsPlayer)
			exitButtonSprite.gameObject.SetActive(false);

		// Must come before createCurrentCharacter, which spawns at this point.
		_spawnPoint = SpawnCube.transform.position;
		SpawnCube.SetActive(false);
		// Built in the same order as SceneCameraList, so the two lists match index for index.
		SceneCameraUIList = new List<UICamera>();
		foreach(Camera c in SceneCameraList)
		{
			SceneCameraUIList.Add(c.GetComponent<UICamera>());
		}
		BigMarketCameraUI = BigMarketCamera.GetComponent<UICamera>();
		// The market camera starts fully off and is switched on only by
		// setGameObjectsActive(false).
		BigMarketCameraUI.enabled = false;
		BigMarketCamera.enabled = false;
		BigMarketCamera.gameObject.SetActive(false);
		/* ###  Register for System Back/Exit KeyCode.Escape Button Event ### */
		CrossingEvents.OnBackKeyPress += OnBackKeyPressed;
		/* ###  Register for Start_Menu Playbutton OnClicked Event ### */
		CrossingEvents.OnStartMenuPlayButton += OnStartMenuPlayButton;
		/* ###  Register for Start_Menu SettingButton OnClicked Event ### */
		CrossingEvents.OnStartMenuSettingButton += OnStartMenuSettingButton;
		/* ###  Register for ShowMarketMenu OnClicked Event ### */
		CrossingEvents.OnStartMenu_ShowMarketButton += OnStartMenu_ShowMarketButton;
		/* ###  Register for HideMarketMenu OnClicked Event ### */
		CrossingEvents.OnStartMenu_HideMarketButton += OnStartMenu_HideMarketButton;
		/* ###  Register for OnGoldCoinNotEnough Event on start Menu ### */
		CrossingEvents.OnGoldCoin_NotEnough += OnGoldCoin_NotEnough;
		/* ###  Register for OnGoldCoinAdded to Player realtime which goes to Bank Event on start Menu ### */
		CrossingEvents.OnGoldCoinAdded += OnGoldCoinAdded;
		/* ###  Register for OnGoldCoinUsed to Player realtime when Buying Event on start Menu ### */
		CrossingEvents.OnGoldCoinUsed += OnGoldCoinUsed;
		/* ###  Register for OnSelectNewGameGameCharacter on start Menu ### */
		CrossingEvents.OnSelectNewGameCharacter += OnSelectNewGameCharacter;
		/* ###  Register for OnClickGoldItemToBuy from marketMenu ### */
		CrossingEvents.OnClickGoldItemToBuy += OnClickGoldItemToBuy;
		/* ###  Register for OnPurchaseItemIs_Success from OnMarketItemPurchased Event ### */
		CrossingEvents.OnPurchaseItemIs_Success += OnPurchaseItemIs_Success;
		/* ###  Register for OnPlayerCheatedWithTime in ClockTimeManager class method verificationTest Event ### */
		CrossingEvents.OnPlayerCheatedWithTime += CrossingEvents_OnPlayerCheatedWithTime;
		/* Create the object via a Coroutine run over time */
		Scene_FunctionList = new List<System.Action>{LoadData,setup_GameSettingMenu,createCurrentCharacter,getSomeData, this.setUpOtherGamesButton,createAd};
		// Started by name so the coroutine can also be stopped by name inside createScene.
		StartCoroutine("createScene");
	}
	/// <summary>
	/// Reads the audio and music flags loaded by LoadData, so it must run after LoadData. It dims
	/// the icons of settings that are off, disables every button collider and hides the panel.
	/// </summary>
	private void setup_GameSettingMenu ()
	{
		off_color = new Color32(255,255,255,100);
		if(Game_Setting_G!=null)
		{
			setting_BTN_colliders = new List<Collider>();
			Collider[] _c_arr = Game_Setting_G.transform.GetComponentsInChildren<Collider>();
			foreach(Collider _c in _c_arr)
			{
				if(_c.gameObject.name == "Audio_BTN")
				{
					// Each button's icon is looked up on its child named "Sprite".
					_audio_setting_img = _c.gameObject.transform.FindChild("Sprite").GetComponent<UISprite>();
					if(!_audioSetting_on)
						_audio_setting_img.color = off_color;
				}
				else if(_c.gameObject.name == "Music_BTN")
				{
					_music_setting_img = _c.gameObject.transform.FindChild("Sprite").GetComponent<UISprite>();
					if(!_musicSetting_on)
						_music_setting_img.color = off_color;
				}
				setting_BTN_colliders.Add(_c);
				_c.enabled = false;
			}
			Game_Setting_G.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// CrossingEvents members are reached through the class, so a subscription left in place would
	/// still call into this object after it is disabled or the scene changes.
	/// </summary>
	void OnDisable()
	{
	    /* ###  Un-Register for OnPlayerCheatedWithTime in ClockTimeManager class method verificationTest Event ### */
		CrossingEvents.OnPlayerCheatedWithTime -= CrossingEvents_OnPlayerCheatedWithTime;
		/* ###  Un-Register for OnBackKeyPressed Event ### */
		CrossingEvents.OnBackKeyPress -= OnBackKeyPressed;
		/* ###  Un-Register for OnStartMenuPlayButton Event ### */
		CrossingEvents.OnStartMenuPlayButton -= OnStartMenuPlayButton;
		/* ###  Un-Register for OnStartMenuSettingButton Event ### */
		CrossingEvents.OnStartMenuSettingButton -= OnStartMenuSettingButton;
		/* ###  Un-Register for OnStartMenu_ShowMarketButton Event ### */
		CrossingEvents.OnStartMenu_ShowMarketButton -= OnStartMenu_ShowMarketButton;
		/* ###  Un-Register for OnStartMenu_HideMarketButton Event ### */
		CrossingEvents.OnStartMenu_HideMarketButton -= OnStartMenu_HideMarketButton;
		/* ###  Un-Register for OnGoldCoinNotEnough Event on start Menu ### */
		CrossingEvents.OnGoldCoin_NotEnough -= OnGoldCoin_NotEnough;
		/* ###  Un-Register for OnGoldCoinAdded to Player realtime which goes to Bank Event on start Menu ### */
		CrossingEvents.OnGoldCoinAdded -= OnGoldCoinAdded;
		/* ###  Un-Register for OnGoldCoinUsed to Player realtime when Buying Event on start Menu ### */
		CrossingEvents.OnGoldCoinUsed -= OnGoldCoinUsed;
		/* ###  Un-Register for OnSelectNewGameCharacter on start Menu ### */
		CrossingEvents.OnSelectNewGameCharacter -= OnSelectNewGameCharacter;
		/* ###  Un-Register for OnClickGoldItemToBuy from marketMenu ### */
		CrossingEvents.OnClickGoldItemToBuy -= OnClickGoldItemToBuy;
		/* ###  Un-Register for OnPurchaseItemIs_Success from OnMarketItemPurchased Event ### */
		CrossingEvents.OnPurchaseItemIs_Success -= OnPurchaseItemIs_Success;
		/* ###  Un-Register for OnPlayerCheatedWithTime in ClockTimeManager class method verificationTest Event ### */
		CrossingEvents.OnPlayerCheatedWithTime -= CrossingEvents_OnPlayerCheatedWithTime;
	}
	/// <summary>
	/// Invokes one setup step, then waits for the end of the frame, spreading the scene build over
	/// as many frames as there are steps.
	/// </summary>
	private IEnumerator createScene()
	{
		for(int i = 0;i < Scene_FunctionList.Count;i++)
		{
			Scene_FunctionList[i].Invoke();
			// After the last step has run, the coroutine stops itself by name.
			if(i >= Scene_FunctionList.Count -1)
			{
				StopCoroutine("createScene");
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Values shown with "{0:00}" get at least two digits, e.g. 7 becomes "07" and 1234 stays
	/// "1234".
	/// </summary>
	private void LoadData()
	{
		_dataManager = new GameDataManager();
		_audioSetting_on = _dataManager.GetAllGameAudioSetting();
		_musicSetting_on = _dataManager.GetAllGameMusicSetting();
		_canWePlayLotto = _dataManager.CanWePlayLotto();

		GoldCoinNum.text = string.Format("{0:00}",_dataManager.GetGameGold()); 
		BestScoreNum.text = string.Format("{0:00}",_dataManager.GetGameScore());
		cur_Character = _dataManager.GetSelectCurrentCharacter();
		// Once a rating has been rewarded, the rating button stays hidden.
		if (_dataManager.GetRatingGiven ()) 
		{
			RatingButton.SetActive (false);
		}
	}
	/// <summary>
	/// Replaces any spawned hero with the "GameHeros" resource plus the current character name. For
	/// example, a selection "3" loads "GameHeros3".
	/// </summary>
	void createCurrentCharacter()
	{
		if (_cur_charObject != null)
			Destroy (_cur_charObject);
		_cur_charObject = Instantiate(Resources.Load("GameHeros"+cur_Character), _spawnPoint, Quaternion.identity) as GameObject;
		// The layer is set on the root and its first child only; deeper children keep their own
		// layer.
		_cur_charObject.layer = 8;
		Transform _child = _cur_charObject.transform.GetChild(0);
		_child.gameObject.layer = 8;
		_cur_charObject.transform.localScale = new Vector3(0.008f,0.008f,0.008f);
		// The child is set to 80 degrees around Y and then swings between 80 and 110 for 1.7
		// seconds each way, with a loop count of -1 so the swing never stops.
		_child.rotation = Quaternion.Euler (_child.eulerAngles.x, 80.0f, _child.eulerAngles.z);
		Quaternion endRot = Quaternion.Euler (_child.eulerAngles.x, 110.0f, _child.eulerAngles.z);
		
		if(_child.gameObject!=null)
		{
			Holoville.HOTween.HOTween.To(_child,1.7f,new Holoville.HOTween.TweenParms().Prop("localRotation",endRot).Id("currentCharTween").Loops(-1,Holoville.HOTween.LoopType.Yoyo));
		}
	}
	/// <summary>
	/// Captures colours before any fade has run. The transition sprite fades towards startColor
	/// (opaque) and back to endColor. The message box fades towards messageBoxEndColor (opaque) and
	/// back to its authored colour.
	/// </summary>
	void getSomeData()
	{
		endColor = ColorTransitionSprite.color;
		startColor = new Color (ColorTransitionSprite.color.r, ColorTransitionSprite.color.g,ColorTransitionSprite.color.b,1.0f);

		messageBoxEndColor = new Color (MessageBox_UISprite.color.r, MessageBox_UISprite.color.g,MessageBox_UISprite.color.b,1.0f);
		messageBoxStartColor = MessageBox_UISprite.color;

		MessageBox_UILabel = MessageBox_UISprite.transform.GetComponentInChildren<UILabel> ();
	}
	private void CrossingEvents_OnPlayerCheatedWithTime()
	{
		
	}
	/// <summary>
	/// Ignored while settings are open, touches are locked or a press is already being handled.
	/// </summary>
	public void OnStartMenuPlayButton()
	{
		if(IS_HandlingTouch==false && IS_SETTING_SHOWING ==false && CAN_TOUCH_MENU == true)
		{
			IS_HandlingTouch = true;
			/* Start PlayButton Rotation */
			Quaternion _endRot = Quaternion.Euler (Play_Button.eulerAngles.x,Play_Button.eulerAngles.y+180.0f,Play_Button.eulerAngles.z);
			// The loop count of 2 with Yoyo turns the button 180 degrees and back, 0.25 seconds
			// each way; only then does the game scene load.
			Holoville.HOTween.HOTween.To(Play_Button,0.25f,new Holoville.HOTween.TweenParms().Prop("localRotation",_endRot).Loops(2,Holoville.HOTween.LoopType.Yoyo).Ease(Holoville.HOTween.EaseType.EaseInSine).OnComplete(()=>{ StopAllCoroutines();Application.LoadLevel("game_scene");}));
		}
	}
	/// <summary>
	/// Opens settings only when neither the settings panel nor the market is showing.
	/// </summary>
	public void OnStartMenuSettingButton()
	{
		if(IS_SETTING_SHOWING == false && IS_MARKET_SHOWING == false)
		{
			IS_SETTING_SHOWING = true;
			showSetting(true);
		}
	}
	void Update()
	{
		// Touch handling is delegated each frame to the inherited UpdateTouch.
		UpdateTouch();
	}
	/* ###   Quit the Game Run the KeyCode.Escape KeyCombination   ### */
	private void OnBackKeyPressed()
	{
		StopAllCoroutines();
		Application.Quit();
	}
	public void OnExitApplicationKeyPressed()
	{
		StopAllCoroutines ();
		Application.Quit ();
	}
	
	#region Misc buttons
	/// <summary>
	/// Alternates the other-games link between launches using a saved counter. A counter of 4 is
	/// even, so the second link is chosen and 5 is saved; on the next launch 5 is odd, so the first
	/// link is kept and 6 is saved.
	/// </summary>
	private void setUpOtherGamesButton()
	{
		bool IS_HIGH_END = false;
		string _stringLowEnd = System.String.Empty;
		string _stringHighEnd = System.String.Empty;
		int _showGameFNumber = _dataManager.GetShowGame_Num();
		IS_HIGH_END = true;
		_stringLowEnd = "https://apps.example/details?id=com.example.flappycubic";
		_stringHighEnd = "https://apps.example/details?id=com.example.flappyfish";
		otherGameStr = _stringLowEnd;
		if(IS_HIGH_END == true)
		{
			if(_showGameFNumber%2 == 0)
			{
				otherGameStr = _stringHighEnd;
			}
			_showGameFNumber += 1;
			_dataManager.SetShowGame_Num(_showGameFNumber);
		}
	}
    public void OpenStoreGame_URL()
    {
        if (StoreTypeCur == Store_Type.Amazon)
        {
            Application.OpenURL("https://shop.example/Nights-Evil-Clowns-Full");
        }
        else if (StoreTypeCur == Store_Type.Google)
        {
            Application.OpenURL("https://apps.example/details?id=com.example.evilclowns.demo");
        }
        else if (StoreTypeCur == Store_Type.iOS)
        {
            Application.OpenURL("https://apps.example/ios/hidden-mystery-island-sea");
        }
    }



	/// <summary>
	/// The reward comes 4.2 seconds after the store page is opened, through giveCoinsAfterRating.
	/// </summary>
	public void Rate5Stars()
	{
		Application.OpenURL("https://apps.example/details?id=com.example.kingdomCrossing");
		Invoke ("giveCoinsAfterRating", 4.20f);
	}
	/// <summary>
	/// The saved rating flag stops repeated taps from granting the 20000 gold more than once.
	/// </summary>
	void giveCoinsAfterRating()
	{
		if (_dataManager.GetRatingGiven ())
			return;
		Debug.Log ("Give money for rating");
		OnGoldCoinAdded ("rating", 20000);
		RatingButton.SetActive(false);
		_dataManager.SetRatingGiven();
	}
	#endregion

	#region LOTTO BUTTON Functions 

	/// <summary>
	/// Needs showLottoImage to have marked the button ready, and no market, settings panel or touch
	/// lock.
	/// </summary>
	public void OnLottoPlayButton()
	{
		if(_lotto_BTN_isReady && !IS_MARKET_SHOWING 
		   && IS_SETTING_SHOWING ==false && CAN_TOUCH_MENU == true)
		{
			StopAllCoroutines();
			Application.LoadLevel("lotto_gift_scene");
		}
	}

	/// <summary>
	/// The lotto label and effect appear only when saved data allows lotto; the music theme call
	/// runs either way.
	/// </summary>
	private void showLottoImage()
	{
		if(_canWePlayLotto && Lotto_NGUILebel != null)
		{
			Celeb_FX2D.gameObject.SetActive(true);
			Celeb_FX2D.Play();
			Lotto_NGUILebel.SetActive(true);
			_lotto_BTN_isReady = true;
		}
		CrossingEvents.On_MusicThemeMainAudioFunc(true,0.342f,2.0f);
	}
	#endregion LOTTO scene Button Functions

	#region Control Market body
	/// <summary>
	/// Fades the transition sprite to opaque in 0.1 seconds and runs the action while the screen is
	/// covered. It then fades back to the original colour after a further 0.1 second delay, so the
	/// camera swap is hidden.
	/// </summary>
	private void TweenTransitionColor(System.Action _toDO_Action)
	{
		Holoville.HOTween.HOTween.To (ColorTransitionSprite, 0.1f, new Holoville.HOTween.TweenParms ().Prop ("color", startColor).Ease (Holoville.HOTween.EaseType.EaseInOutSine).OnComplete (() => { _toDO_Action.Invoke ();  Holoville.HOTween.HOTween.To (ColorTransitionSprite, 0.1f, new Holoville.HOTween.TweenParms ().Prop ("color", endColor).Delay(0.1f).Ease (Holoville.HOTween.EaseType.EaseInOutSine)); }));
	}
	/// <summary>
	/// Turns all scene cameras, their UI camera components and drag-camera components on or off
	/// together.
	/// </summary>
	private void setCamerasActive(bool value)
	{
		foreach(UICamera cu in SceneCameraUIList)
		{
			cu.enabled = value;
		}
		foreach(Camera c in SceneCameraList)
		{
			c.enabled = value;
		}
		foreach(UIDragCamera cd in SceneDragCameraUIList)
		{
			cd.enabled = value;
		}
	}
	/// <summary>
	/// Scene objects and the spawned character follow value, while the market camera, its UI camera
	/// and the market objects get the opposite. Requires the character to have been spawned.
	/// </summary>
	private void setGameObjectsActive(bool value)
	{
		foreach(GameObject g in SceneGameObjectList)
		{
			g.SetActive(value);
		}
		_cur_charObject.SetActive(value);

		BigMarketCamera.gameObject.SetActive(!value);
		BigMarketCamera.enabled = !value;
		BigMarketCameraUI.enabled = !value;
		foreach(GameObject g in BigMarket_GameObject)
		{
			g.SetActive(!value);
		}
	}
	public void ShowMarket()
	{
		CrossingEvents.OnStartMenu_ShowMarketButtonFunc();
	}
	public void hideMarket()
	{
		CrossingEvents.OnStartMenu_HideMarketButtonFunc();
	}
	/// <summary>
	/// The flag is set at once, but the view swaps only when the overlay is opaque.
	/// </summary>
	private void OnStartMenu_ShowMarketButton()
	{
		if(IS_SETTING_SHOWING==false && CAN_TOUCH_MENU == true)
		{
			IS_MARKET_SHOWING = true;
			System.Action _toDO_Action = ()=>
			{
				setCamerasActive(false);
				setGameObjectsActive(false);
			};
			TweenTransitionColor(_toDO_Action);
		}
	}
	/// <summary>
	/// Unlike showing, hiding does not check CAN_TOUCH_MENU.
	/// </summary>
	private void OnStartMenu_HideMarketButton()
	{
		if(IS_SETTING_SHOWING==false)
		{
			IS_MARKET_SHOWING = false;
			System.Action _toDO_Action = ()=>
			{
				setCamerasActive(true);
				setGameObjectsActive(true);
			};
			TweenTransitionColor(_toDO_Action);
		}
	}
	#endregion Control Market body

	#region GoldCoin Public Event Receiver type
	/* ###  GoldCoin Public Event Receiver type #*/
	private void OnGoldCoinUsed(string name,int currentAmountOfGold_AfterBeingUsed)
	{
		GoldCoinNum.text = string.Format("{0:00}",currentAmountOfGold_AfterBeingUsed); 
	}
	/// <summary>
	/// Passes the amount to SetGameGold, then shows whatever GetGameGold returns.
	/// </summary>
	private void OnGoldCoinAdded(string name,int goldPrice)
	{
		_dataManager.SetGameGold(goldPrice);
		GoldCoinNum.text = string.Format("{0:00}",_dataManager.GetGameGold()); 
	}
	/// <summary>
	/// The key picks the text; any unknown key gets the greeting. The text is updated even while
	/// the market is showing, but the box only fades when the market is hidden.
	/// </summary>
	private void OnGoldCoin_NotEnough(string character_orWorld,int itemGoldPrice)
	{
		switch(character_orWorld)
		{
			case "not_enough_char":
			MessageBox_UILabel.text = "Not enough Gold,get some from Market";
			break;
			case "already_unlocked_char":
			MessageBox_UILabel.text = "It is Already Unlocked,Click on \"Select Warrior\"";
			break;

			default:
			MessageBox_UILabel.text = "Great to see you";
			break;
		}

	    if(_isMessageShowing ==false && IS_MARKET_SHOWING == false)
		{
			_isMessageShowing = true;
			// Fades in over 0.2 seconds, holds for 2 seconds and fades back over 2 seconds; the
			// flag clears only after the fade out.
			Holoville.HOTween.HOTween.To(MessageBox_UISprite,0.2f,new Holoville.HOTween.TweenParms().Prop("color",messageBoxEndColor).Ease(Holoville.HOTween.EaseType.EaseInSine).Id("message_box_tweenID").OnComplete(()=>
			{
				Holoville.HOTween.HOTween.To(MessageBox_UISprite,2.0f,new Holoville.HOTween.TweenParms().Prop("color",messageBoxStartColor).Ease(Holoville.HOTween.EaseType.EaseInSine).Delay(2.0f).Id("message_box_tweenID").OnComplete(()=>
				{
					_isMessageShowing = false;
				}));
			}));
		}
		else if(_isMessageShowing == true && IS_MARKET_SHOWING == false)
		{
			// Completes the running fades that share this id and restarts the full sequence, so a
			// new message stays up for the full time.
			Holoville.HOTween.HOTween.Complete("message_box_tweenID");
			Holoville.HOTween.HOTween.To(MessageBox_UISprite,0.2f,new Holoville.HOTween.TweenParms().Prop("color",messageBoxEndColor).Ease(Holoville.HOTween.EaseType.EaseInSine).Id("message_box_tweenID").OnComplete(()=>
			{
				Holoville.HOTween.HOTween.To(MessageBox_UISprite,2.0f,new Holoville.HOTween.TweenParms().Prop("color",messageBoxStartColor).Ease(Holoville.HOTween.EaseType.EaseInSine).Delay(2.0f).Id("message_box_tweenID").OnComplete(()=>
				{
					_isMessageShowing = false;
				}));
			}));
		}
	}
	/// <summary>
	/// Respawns and saves the character unless the same one is picked while touches are allowed.
	/// </summary>
	private void OnSelectNewGameCharacter(string char_itemPath ,int price)
	{
		if(char_itemPath == cur_Character && CAN_TOUCH_MENU == true)
		{

		}
		else
		{
			cur_Character = char_itemPath;
			_dataManager.SetSelectCurrentCharacter(cur_Character);
			createCurrentCharacter();
		}
	}
	#endregion

	#region Market on MenuManager
	private void OnClickGoldItemToBuy(string item_ID,int GoldAmount)
	{
		if(IS_MARKET_SHOWING == true && IS_SETTING_SHOWING == false)
		{
			// The purchase runs in whichever components on this GameObject have purchaseThisItem;
			// with DontRequireReceiver, no error is raised if none does.
			gameObject.SendMessage("purchaseThisItem",item_ID,SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Maps each known gold item ID to the gold it grants; unknown IDs are ignored.
	/// </summary>
	private void OnPurchaseItemIs_Success(string item_ID,int buyCount)
	{
		switch(item_ID)
		{
			case "com.galnorix.kingdomCrossing.gold1000":
			OnGoldCoinAdded(item_ID,1000);
			break;
			case "com.galnorix.kingdomCrossing.gold2500":
			OnGoldCoinAdded(item_ID,2500);
			break;
			case "com.galnorix.kingdomCrossing.gold4500":
			OnGoldCoinAdded(item_ID,4500);
			break;
			case "com.galnorix.kingdomCrossing.gold10k":
			OnGoldCoinAdded(item_ID,10000);
			break;
			case "com.galnorix.kingdomCrossing.gold100k":
			OnGoldCoinAdded(item_ID,100000);
			break;
			case "com.galnorix.kingdomCrossing.gold200k":
			OnGoldCoinAdded(item_ID,200000);
			break;
			case "com.galnorix.kingdomCrossing.gold400k":
			OnGoldCoinAdded(item_ID,400000);
			break;
			case "com.galnorix.kingdomCrossing.gold500k":
			OnGoldCoinAdded(item_ID,500000);
			break;
			case "com.galnorix.kingdomCrossing.gold1m":
			OnGoldCoinAdded(item_ID,1000001);
			break;

			default:

			break;
		}
	}
	#endregion Market on MenuManager

	#region Control Game Settings on first Menu MenuManager
	/// <summary>
	/// Same as setCamerasActive except that the cameras named "Camera_bgs" and "Camera_Store" are
	/// left as they are, so they keep rendering behind the panel.
	/// </summary>
	private void setCamerasActive_forSetting(bool value)
	{
		foreach(UICamera cu in SceneCameraUIList)
		{
			cu.enabled = value;
		}
		foreach(Camera c in SceneCameraList)
		{
			if(c.gameObject.name != "Camera_bgs" 
				&& c.gameObject.name !="Camera_Store" )
				c.enabled = value;
		}
		foreach(UIDragCamera cd in SceneDragCameraUIList)
		{
			cd.enabled = value;
		}
	}
	/// <summary>
	/// Showing starts the panel at alpha 0 and enables its colliders only after the 0.5 second
	/// fade-in, so buttons can't be hit mid-fade. Hiding disables the colliders first.
	/// </summary>
	private void showSetting(bool value)
	{
		if(Game_Setting_G!=null && CAN_TOUCH_MENU == true)
		{
			if(value == true)
			{
				setCamerasActive_forSetting(false);
				Game_Setting_G.gameObject.SetActive(true);
				Game_Setting_G.alpha = 0.0f;
				Holoville.HOTween.HOTween.To(Game_Setting_G,0.5f,new Holoville.HOTween.TweenParms().Prop("alpha",1.0f).OnComplete(()=>{foreach(Collider _c in setting_BTN_colliders){_c.enabled = true;}}));
			}
			else if(value == false)
			{
				foreach(Collider _c in setting_BTN_colliders) { _c.enabled = false; }
				Game_Setting_G.alpha = 0.0f;
				Game_Setting_G.gameObject.SetActive(false);
				setCamerasActive_forSetting(true);
			}
		}
	}
	/// <summary>
	/// The toggle follows the saved value rather than the cached field. It updates the icon, the
	/// save and the music event together.
	/// </summary>
	public void Setting_TurnOFF_Music()
	{
		if(IS_SETTING_SHOWING == true)
		{
			_musicSetting_on = _dataManager.GetAllGameMusicSetting();
			if(_musicSetting_on == true)
			{
				_music_setting_img.color = off_color;
				_dataManager.SetAllGameMusicSetting(false);
				CrossingEvents.On_TurnOn_GameMusicFunc(false);
			}
			else
			{
				_music_setting_img.color = Color.white;
				_dataManager.SetAllGameMusicSetting(true);
				CrossingEvents.On_TurnOn_GameMusicFunc(true);
			}
		}
	}
	/// <summary>
	/// Same toggle pattern as the music button, for sound effects.
	/// </summary>
	public void Setting_TurnOFF_Audio()
	{
		if(IS_SETTING_SHOWING == true)
		{
			_audioSetting_on = _dataManager.GetAllGameAudioSetting();
			if(_audioSetting_on == true)
			{
				_audio_setting_img.color = off_color;
				_dataManager.SetAllGameAudioSetting(false);
				CrossingEvents.On_TurnOn_GameSoundEffectsFunc(false);
			}
			else
			{
				_audio_setting_img.color = Color.white;
				_dataManager.SetAllGameAudioSetting(true);
				CrossingEvents.On_TurnOn_GameSoundEffectsFunc(true);
			}
		}
	}
	/// <summary>
	/// The panel is hidden before the flag is cleared.
	/// </summary>
	public void Setting_Hide()
	{
		if(IS_SETTING_SHOWING == true)
		{
			showSetting(false);
			IS_SETTING_SHOWING = false;
		}
	}
	#endregion SETTING Functions on first Menu MenuManager
	

}
