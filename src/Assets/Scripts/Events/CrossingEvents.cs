/*
 * Lets the game's input, menu, audio, ad and gameplay scripts signal each other through static
 * multicast events, grouped by delegate signature, without holding references to one another. A
 * sender calls the matching static ...Func method. That method checks the event for subscribers
 * and, if there are any, invokes them at once on the caller's thread with the arguments unchanged.
 * With no subscribers the call does nothing. Receivers attach with += and detach with -=, as
 * GameHeadManagerS does in Start and OnDisable. The static delegate fields are the only state,
 * shared by every object in every scene, so a handler must be attached before the event is raised
 * or it misses that call.
 */
using System;
using UnityEngine;

/// <summary>
/// Every member is static, so the events form one registry that outlives any single scene. A
/// handler stays attached, and keeps its target object reachable, until it is removed with -=. Only
/// this class can invoke its events, because of the event keyword, so other scripts raise them
/// through the ...Func wrappers below.
/// </summary>
public class CrossingEvents
{
	//Game Delegates

	public delegate void KingdomSpecialEvent (float z);
	
	//Event
	public static event KingdomSpecialEvent On_PlayerMoveToNewPosition;
	
	//Game Delegates
	public delegate void Kingdom_SP_VehCall (Vehicle_type _vehicleType);
	
	//Event
	public static event Kingdom_SP_VehCall On_Call_SP_Vehicle;
	
	
	//Game Delegates
	public delegate void Game_Setting (bool ON);
	
	//Event
	public static event Game_Setting On_TurnOn_GameMusic;
	/// <summary>
	/// These two share the Game_Setting signature with OnRoadSpecialEvent further down. The single
	/// bool passes through untouched, so its meaning is fixed by each sender and receiver pair, not
	/// here.
	/// </summary>
	public static event Game_Setting On_TurnOn_GameSoundEffects;
	

	//Game Delegates
	public delegate void Game_FX (bool play);
	//Event
	public static event Game_FX On_GoldCoin_FX01_2D;	

	//Sounds Audio Event Delegate
	public delegate void AudioEventGame (bool value, float volume, float tweenTime);

	/// <summary>
	/// Each audio event carries a play flag, a volume and a tween time, and this class applies no
	/// clamping or range check. For example, GameHeadManagerS calling
	/// On_MusicThemeMainAudioFunc(true, 0.12f, 0.2f) hands exactly true, 0.12 and 0.2 to every
	/// listener.
	/// </summary>
	public static event AudioEventGame On_StreetCrowdNoise;
	public static event AudioEventGame On_CreatureRoaring;
	public static event AudioEventGame On_RiverSound;
	public static event AudioEventGame On_OldTrainWhistle;
	public static event AudioEventGame On_OldTrainCanPlay;
	public static event AudioEventGame On_CharacterWalkingAudio;
	public static event AudioEventGame On_MusicThemeMainAudio;
	public static event AudioEventGame On_MotorCity_Audio;
	public static event AudioEventGame On_TrainSignaling_Audio;
	public static event AudioEventGame On_President_Audio;
	public static event AudioEventGame On_PartyCar_Audio;
	public static event AudioEventGame On_PoliceRadio_Audio;
	public static event AudioEventGame On_PoliceSiren_Audio;
	public static event AudioEventGame On_FireTruckSiren_Audio;
	public static event AudioEventGame On_ModernTrain_Audio;
	public static event AudioEventGame On_JetPlane_Audio;
	public static event AudioEventGame On_Eagle_Audio;
	
	//Game Item Event Delegate
	public delegate void GameItemEvent (string item, int price);

	/// <summary>
	/// The string and int pair is reused with different meanings. For these item events and the
	/// world item events the int is named price. OnClickGoldItemToBuyFunc and
	/// OnPurchaseItemIs_SuccessFunc pass a gold coin amount and a buy count in the same slot, so a
	/// receiver must know which event it is handling.
	/// </summary>
	public static event GameItemEvent OnItemPressed;
	public static event GameItemEvent OnItemDeselected;
	public static event GameItemEvent OnItemHoverOver;
	public static event GameItemEvent OnItemNumInTable;
	//World Gold
	public static event GameItemEvent OnWorldItemPressed;
	/// <summary>
	/// The world item events use separate delegates from the three item events above, so a listener
	/// on one set is not called when the other set is raised.
	/// </summary>
	public static event GameItemEvent OnWorldItemDeselected;
	public static event GameItemEvent OnWorldItemHoverOver;
	
	//Gold Coin inApp Events
	public static event GameItemEvent OnGoldCoinUsed;
	/// <summary>
	/// The coin events all use the same two-argument form. No wrapper inspects its arguments, so a
	/// null item string or a negative number reaches the listeners as given.
	/// </summary>
	public static event GameItemEvent OnGoldCoinAdded;
	public static event GameItemEvent OnGoldCoin_NotEnough;
	public static event GameItemEvent OnSelectNewGameCharacter;
	public static event GameItemEvent OnClickGoldItemToBuy;
	public static event GameItemEvent OnPurchaseItemIs_Success;
	
	//OtherAudio Event Delegates
	public delegate void GameEvent ();
	
	//Audio
	public static event GameEvent OnLandingOnFloatingWood_Audio;
	/// <summary>
	/// GameEvent delegates carry no payload. A receiver learns only that the moment occurred and
	/// must read any other state it needs from elsewhere.
	/// </summary>
	public static event GameEvent OnWaterSplash_Audio;
	public static event GameEvent OnStopAllGame_Audio;
	public static event GameEvent OnStopAll_Audio;
	
	//Game
	public static event GameEvent OnOneStepAhead;
	public static event GameEvent OnTileDestroyed;
	public static event GameEvent OnStart_KingdomCrossingGame;
	/// <summary>
	/// Hits come as three separate events: general, side and front. Raising one does not raise the
	/// others, so a listener that should react to every kind must subscribe to each one it needs.
	/// </summary>
	public static event GameEvent OnPlayerGotHit;
	public static event GameEvent OnPlayerGotHit_Side;
	public static event GameEvent OnPlayerGotHit_Front;
	public static event GameEvent OnPlayerOffScreen;
	public static event GameEvent OnPlayerFallingDownToDeath;
	public static event GameEvent OnPlayerFeelSharpSpike;
	/// <summary>
	/// Touch down and touch up are independent events with no pairing check here. A receiver that
	/// tracks a press should cope with an up that has no preceding down, or with two downs in a
	/// row.
	/// </summary>
	public static event GameEvent OnTouchDown;
	public static event GameEvent OnTouchUp;
	public static event GameEvent OnSummonSkyCreature;
	public static event GameEvent OnBackKeyPress;
	public static event GameEvent OnPlayerEnterDeepValley;
	public static event GameEvent OnPlayerExitDeepValley;
	public static event GameEvent OnPlayerEnterFloatingStone;
	public static event GameEvent OnPlayerExitFloatingStone;	
	public static event GameEvent OnPlayerLandingFromJump;
	public static event GameEvent OnPlayerCheatedWithTime;
	public static event GameEvent OnPlayerLandingFromJump_Anim;
	public static event GameEvent OnPlayerIsJustBeenTouched;
	//CollectedItems Events
	public static event GameEvent OnGoldPickUp;
	public static event GameEvent OnWoodPickUp;
	public static event GameEvent OnDiamondPickUp;
	
	//StartMenu Button Events
	public static event GameEvent OnStartMenuPlayButton;
	public static event GameEvent OnStartMenuSettingButton;
	public static event GameEvent OnStartMenuCharacterSelectionButton;
	public static event GameEvent OnStartMenu_ShowMarketButton;
	/// <summary>
	/// Showing and hiding the market are two events rather than one toggle, so a listener keeps its
	/// own visible state. Raising the same one twice calls its handlers twice.
	/// </summary>
	public static event GameEvent OnStartMenu_HideMarketButton;
	
	//CharacterSelectionMenu Button Events
	public static event GameEvent OnLeftArrowCharacterSel;
	public static event GameEvent OnRightArrowCharacterSel;
	public static event GameEvent OnBackButtonCharacterSel;
	public static event GameEvent OnBuyNow_ButtonCharacterSel;
	public static event GameEvent OnUnlockWithGoldCoin_ButtonCharacterSel;
	public static event GameEvent OnRestorePurchases_BTNCharacterSel;
	
	//GameOverMenu Button Events
	public static event GameEvent OnRestartButtonGameOver;
	public static event GameEvent OnHomeButtonGameOver;
	/// <summary>
	/// GameHeadManagerS listens to this event to choose between showing its lotto play label and
	/// starting its countdown.
	/// </summary>
	public static event GameEvent OnGameOverMenuSetActive;
	public static event GameEvent OnSetActiveCamera;
	
	/// <summary>
	/// Unlike its neighbours, this event uses the bool Game_Setting signature rather than the
	/// parameterless GameEvent.
	/// </summary>
	public static event Game_Setting OnRoadSpecialEvent;
	
	/// <summary>
	/// Cache and show are separate events, and this class enforces no order between them. Any need
	/// to cache before showing is up to the receivers.
	/// </summary>
	public static event GameEvent On_CB_CacheInterstitial;
	public static event GameEvent On_CB_ShowInterstitial;
	public static event GameEvent On_CB_CacheRewardedVideo;
	public static event GameEvent On_CB_ShowRewardedVideo;
	public static event GameEvent On_CB_ShowChartboost;
	public static event GameEvent On_CB_CacheChartboost;
	
	/// <summary>
	/// The banner's cache, show, hide and destroy steps are four independent events. None of them
	/// checks or records whether another has already fired.
	/// </summary>
	public static event GameEvent On_Admob_CacheInterstitial;
	public static event GameEvent On_Admob_ShowInterstitial;
	public static event GameEvent On_Admob_DestroyInterstitial;
	public static event GameEvent On_Admob_CacheBanner;
	public static event GameEvent On_Admob_ShowBanner;
	public static event GameEvent On_Admob_HideBanner;
	public static event GameEvent On_Admob_DestroyBanner;


	/// <summary>
	/// Every wrapper in this class has this shape: test the event for null, then invoke it. Raising
	/// an event with no subscriber is therefore a silent no-op instead of a NullReferenceException.
	/// Handlers run in the order they were added, and an exception in one skips the handlers added
	/// after it and propagates to the caller.
	/// </summary>
	public static void OnRoadSpecialEventFunc(bool _can) {
		if (OnRoadSpecialEvent != null) {
				OnRoadSpecialEvent(_can);
		}
	}
	
	public static void On_Admob_CacheInterstitialFunc () {
		if (On_Admob_CacheInterstitial != null) {
			On_Admob_CacheInterstitial();
		}	
	}
	
	public static void On_Admob_ShowInterstitialFunc () {
		if (On_Admob_ShowInterstitial != null) {
			On_Admob_ShowInterstitial();
		}	
	}
	
	public static void On_Admob_DestroyInterstitialFunc () {
		if (On_Admob_DestroyInterstitial != null) {
			On_Admob_DestroyInterstitial();
		}	
	}
	
	public static void On_Admob_CacheBannerFunc () {
		if (On_Admob_CacheBanner != null) {
			On_Admob_CacheBanner();
		}	
	}
	
	public static void On_Admob_ShowBannerFunc () {
		if (On_Admob_ShowBanner != null) {
			On_Admob_ShowBanner();
		}	
	}
	
	public static void On_Admob_HideBannerFunc () {
		if (On_Admob_HideBanner != null) {
			On_Admob_HideBanner();
		}	
	}
	
	public static void On_Admob_DestroyBannerFunc () {
		if (On_Admob_DestroyBanner != null) {
			On_Admob_DestroyBanner();
		}	
	}
	
	
	public static void On_CB_CacheChartboostFunc () {
		if (On_CB_CacheChartboost != null) {
			On_CB_CacheChartboost();
		}	
	}
	
	public static void On_CB_ShowChartboostFunc () {
		if (On_CB_ShowChartboost != null) {
			On_CB_ShowChartboost();
		}	
	}
	
	
	public static void On_CB_CacheInterstitialFunc () {
		if (On_CB_CacheInterstitial != null) {
			On_CB_CacheInterstitial();
		}	
	}
	public static void On_CB_ShowInterstitialFunc () {
		if (On_CB_ShowInterstitial != null) {
			On_CB_ShowInterstitial();
		}	
	}
	public static void On_CB_CacheRewardedVideoFunc () {
		if (On_CB_CacheRewardedVideo != null) {
			On_CB_CacheRewardedVideo();
		}	
	}
	public static void On_CB_ShowRewardedVideoFunc () {
		if (On_CB_ShowRewardedVideo != null) {
			On_CB_ShowRewardedVideo();
		}	
	}
	
	public static void OnPlayerLandingFromJump_AnimFunc () {
		if (OnPlayerLandingFromJump_Anim != null) {
			OnPlayerLandingFromJump_Anim();
		}	
	}
	public static void OnPlayerIsJustBeenTouchedFunc () {
		if (OnPlayerIsJustBeenTouched != null) {
			OnPlayerIsJustBeenTouched();
		}	
	}
	
	/// <summary>
	/// Each audio wrapper forwards its three arguments in the order received. Volume and tweenTime
	/// are both float, so swapping them at a call site compiles without error and only shows up as
	/// wrong playback.
	/// </summary>
	public static void On_StreetCrowdNoiseFunc(bool _playV, float volume, float tweenTime) {
		if (On_StreetCrowdNoise != null) {
				On_StreetCrowdNoise(_playV,volume,tweenTime);
		}
	}
	public static void On_CharacterWalkingAudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_CharacterWalkingAudio != null) {
				On_CharacterWalkingAudio(_playV,volume,tweenTime);
		}
	}
	public static void On_CreatureRoaringFunc(bool _playV, float volume, float tweenTime) {
		if (On_CreatureRoaring != null) {
				On_CreatureRoaring(_playV,volume,tweenTime);
		}
	}
	
	public static void On_RiverSoundFunc(bool _playV, float volume, float tweenTime) {
		if (On_RiverSound != null) {
				On_RiverSound(_playV,volume,tweenTime);
		}
	}
	
	public static void On_OldTrainWhistleFunc(bool _playV, float volume, float tweenTime) {
		if (On_OldTrainWhistle != null) {
				On_OldTrainWhistle(_playV,volume,tweenTime);
		}
	}
	public static void On_OldTrainCanPlayFunc(bool _playV, float volume, float tweenTime) {
		if (On_OldTrainCanPlay != null) {
				On_OldTrainCanPlay(_playV,volume,tweenTime);
		}
	}
	
	public static void On_MusicThemeMainAudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_MusicThemeMainAudio != null) {
				On_MusicThemeMainAudio(_playV,volume,tweenTime);
		}
	}
	
	public static void On_MotorCity_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_MotorCity_Audio != null) {
				On_MotorCity_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_TrainSignaling_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_TrainSignaling_Audio != null) {
				On_TrainSignaling_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_President_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_President_Audio != null) {
				On_President_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_PartyCar_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_PartyCar_Audio != null) {
				On_PartyCar_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_PoliceRadio_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_PoliceRadio_Audio != null) {
				On_PoliceRadio_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_PoliceSiren_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_PoliceSiren_Audio != null) {
				On_PoliceSiren_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_FireTruckSiren_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_FireTruckSiren_Audio != null) {
				On_FireTruckSiren_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_ModernTrain_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_ModernTrain_Audio != null) {
				On_ModernTrain_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_JetPlane_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_JetPlane_Audio != null) {
				On_JetPlane_Audio(_playV,volume,tweenTime);
		}
	}
	public static void On_Eagle_AudioFunc(bool _playV, float volume, float tweenTime) {
		if (On_Eagle_Audio != null) {
				On_Eagle_Audio(_playV,volume,tweenTime);
		}
	}
	
	public static void OnLandingOnFloatingWood_AudioFunc() {
		if (OnLandingOnFloatingWood_Audio != null) {
				OnLandingOnFloatingWood_Audio();
		}
	}
	public static void OnWaterSplash_AudioFunc() {
		if (OnWaterSplash_Audio != null) {
				OnWaterSplash_Audio();
		}
	}
	public static void OnStopAllGame_AudioFunc() {
		if (OnStopAllGame_Audio != null) {
				OnStopAllGame_Audio();
		}
	}
	
	/// <summary>
	/// The bool reaches every listener unchanged. This class keeps no record of whether the effect
	/// is currently playing.
	/// </summary>
	public static void On_GoldCoin_FX01_2DFunc(bool _play) {
		if (On_GoldCoin_FX01_2D != null) {
				On_GoldCoin_FX01_2D(_play);
		}
	}
	
	/// <summary>
	/// Turning music on or off only broadcasts the flag, and nothing here stores it. A listener
	/// that subscribes afterwards does not learn the current setting from this class.
	/// </summary>
	public static void On_TurnOn_GameMusicFunc(bool On) {
		if (On_TurnOn_GameMusic != null) {
				On_TurnOn_GameMusic(On);
		}
	}
	public static void On_TurnOn_GameSoundEffectsFunc(bool On) {
		if (On_TurnOn_GameSoundEffects != null) {
				On_TurnOn_GameSoundEffects(On);
		}
	}
	
	public static void OnPlayerCheatedWithTimeFunc () {
		if (OnPlayerCheatedWithTime != null) {
			OnPlayerCheatedWithTime();
		}	
	}
	
	public static void OnItemPressedFunc(string itemName, int price) {
		if (OnItemPressed != null) {
				OnItemPressed(itemName,price);
		}
	}
	
	public static void OnItemHoverOverFunc(string itemName, int price) {
		if (OnItemHoverOver != null) {
				OnItemHoverOver(itemName,price);
		}
	}
	
	public static void OnItemNumInTableFunc(string itemName, int price) {
		if (OnItemNumInTable != null) {
				OnItemNumInTable(itemName,price);
		}
	}
	
	public static void OnItemDeselectedFunc(string itemName, int price) {
		if (OnItemDeselected != null) {
				OnItemDeselected(itemName,price);
		}
	}
	
	public static void OnGoldCoinUsedFunc(string itemName, int price) {
		if (OnGoldCoinUsed != null) {
				OnGoldCoinUsed(itemName,price);
		}
	}
	
	public static void OnGoldCoinAddedFunc(string itemName, int price) {
		if (OnGoldCoinAdded != null) {
				OnGoldCoinAdded(itemName,price);
		}
	}
	
	public static void OnGoldCoin_NotEnoughFunc(string itemName, int price) {
		if (OnGoldCoin_NotEnough != null) {
				OnGoldCoin_NotEnough(itemName,price);
		}
	}
	
	public static void OnSelectNewGameCharacterFunc(string itemName, int price) {
		if (OnSelectNewGameCharacter != null) {
				OnSelectNewGameCharacter(itemName,price);
		}
	}
	
	/// <summary>
	/// The int slot here carries a gold coin amount, even though the GameItemEvent delegate names
	/// it price.
	/// </summary>
	public static void OnClickGoldItemToBuyFunc(string itemID_buy, int amountOfGoldCoin) {
		if (OnClickGoldItemToBuy != null) {
				OnClickGoldItemToBuy(itemID_buy,amountOfGoldCoin);
		}
	}
	
	/// <summary>
	/// Here the same int slot carries a purchase count rather than a price.
	/// </summary>
	public static void OnPurchaseItemIs_SuccessFunc(string itemID_buy, int buyCount) {
		if (OnPurchaseItemIs_Success != null) {
				OnPurchaseItemIs_Success(itemID_buy,buyCount);
		}
	}
	
	
	public static void OnWorldItemPressedFunc(string item_name, int price) {
		if (OnWorldItemPressed != null) {
				OnWorldItemPressed(item_name,price);
		}
	}
	
	public static void OnWorldItemDeselectedFunc(string item_name, int price) {
		if (OnWorldItemDeselected != null) {
				OnWorldItemDeselected(item_name,price);
		}
	}
	
	public static void OnWorldItemHoverOverFunc(string item_name, int price) {
		if (OnWorldItemHoverOver != null) {
				OnWorldItemHoverOver(item_name,price);
		}
	}
	
	public static void OnDiamondPickUpFunc () {
		if (OnDiamondPickUp != null) {
			OnDiamondPickUp();
		}	
	}
	
	public static void OnGoldPickUpFunc () {
		if (OnGoldPickUp != null) {
			OnGoldPickUp();
		}	
	}
	
	public static void OnWoodPickUpFunc () {
		if (OnWoodPickUp != null) {
			OnWoodPickUp();
		}	
	}
	
	public static void OnRestartButtonGameOverFunc () {
		if (OnRestartButtonGameOver != null) {
			OnRestartButtonGameOver();
		}	
	}
	
	public static void OnHomeButtonGameOverFunc () {
		if (OnHomeButtonGameOver != null) {
			OnHomeButtonGameOver();
		}	
	}
	
	public static void OnGameOverMenuSetActiveFunc () {
		if (OnGameOverMenuSetActive != null) {
			OnGameOverMenuSetActive();
		}	
	}
	
	public static void OnLeftArrowCharacterSelFunc () {
		if (OnLeftArrowCharacterSel != null) {
			OnLeftArrowCharacterSel();
		}	
	}
	
	public static void OnRightArrowCharacterSelFunc () {
		if (OnRightArrowCharacterSel != null) {
			OnRightArrowCharacterSel();
		}	
	}
	
	public static void OnBackButtonCharacterSelFunc () {
		if (OnBackButtonCharacterSel != null) {
			OnBackButtonCharacterSel();
		}	
	}
	
	public static void OnBuyNow_ButtonCharacterSelFunc () {
		if (OnBuyNow_ButtonCharacterSel != null) {
			OnBuyNow_ButtonCharacterSel();
		}	
	}
	
	public static void OnUnlockWithGoldCoin_ButtonCharacterSelFunc () {
		if (OnUnlockWithGoldCoin_ButtonCharacterSel != null) {
			OnUnlockWithGoldCoin_ButtonCharacterSel();
		}	
	}
	
	public static void OnRestorePurchases_BTNCharacterSelFunc () {
		if (OnRestorePurchases_BTNCharacterSel != null) {
			OnRestorePurchases_BTNCharacterSel();
		}	
	}
	
	public static void OnSetActiveCameraFunc () {
		if (OnSetActiveCamera != null) {
			OnSetActiveCamera();
		}	
	}
	
	public static void OnStartMenu_HideMarketButtonFunc () {
		if (OnStartMenu_HideMarketButton != null) {
			OnStartMenu_HideMarketButton();
		}	
	}
	
	public static void OnStartMenu_ShowMarketButtonFunc () {
		if (OnStartMenu_ShowMarketButton != null) {
			OnStartMenu_ShowMarketButton();
		}	
	}
	
	public static void OnStartMenuPlayButtonFunc () {
		if (OnStartMenuPlayButton != null) {
			OnStartMenuPlayButton();
		}	
	}
	
	public static void OnStartMenuSettingButtonFunc () {
		if (OnStartMenuSettingButton != null) {
			OnStartMenuSettingButton();
		}	
	}
	
	public static void OnStartMenuCharacterSelectionButtonFunc () {
		if (OnStartMenuCharacterSelectionButton != null) {
			OnStartMenuCharacterSelectionButton();
		}	
	}
	
	public static void OnPlayerEnterDeepValleyFunc () {
		if (OnPlayerEnterDeepValley != null) {
			OnPlayerEnterDeepValley();
		}	
	}
	
	public static void OnPlayerExitDeepValleyFunc () {
		if (OnPlayerExitDeepValley != null) {
			OnPlayerExitDeepValley();
		}	
	}
	
	public static void OnPlayerEnterFloatingStoneFunc () {
		if (OnPlayerEnterFloatingStone != null) {
			OnPlayerEnterFloatingStone();
		}	
	}
	
	public static void OnPlayerExitFloatingStoneFunc () {
		if (OnPlayerExitFloatingStone != null) {
			OnPlayerExitFloatingStone();
		}	
	}
	
	public static void OnPlayerFallingDownToDeathFunc () {
		if (OnPlayerFallingDownToDeath != null) {
			OnPlayerFallingDownToDeath();
		}	
	}
	
	public static void OnPlayerFeelSharpSpikeFunc () {
		if (OnPlayerFeelSharpSpike != null) {
			OnPlayerFeelSharpSpike();
		}	
	}
	
	/// <summary>
	/// Forwards a single float unchanged. No range or NaN check happens here.
	/// </summary>
	public static void On_PlayerMoveToNewPositionFunc (float z) {
		if (On_PlayerMoveToNewPosition != null) {
			On_PlayerMoveToNewPosition(z);
		}	
	}
	
	/// <summary>
	/// The Vehicle_type value passes straight through without being inspected.
	/// </summary>
	public static void On_Call_SP_VehicleFunc (Vehicle_type _vt) {
		if (On_Call_SP_Vehicle != null) {
			On_Call_SP_Vehicle(_vt);
		}	
	}
	
	public static void OnPlayerLandingFromJumpFunc () {
		if (OnPlayerLandingFromJump != null) {
			OnPlayerLandingFromJump();
		}	
	}
	
	public static void OnBackKeyPressFunc () {
		if (OnBackKeyPress != null) {
			OnBackKeyPress();
		}	
	}
	
	public static void OnSummonSkyCreatureFunc () {
		if (OnSummonSkyCreature != null) {
			OnSummonSkyCreature();
		}	
	}
	
	public static void OnOneStepAheadFunc() {
		if (OnOneStepAhead != null) {
				OnOneStepAhead();
		}
	}
	
	public static void OnTileDestroyedFunc() {
		if (OnTileDestroyed != null) {
				OnTileDestroyed();
		}
	}
	
	/// <summary>
	/// Each call invokes every subscriber again, so raising this twice starts handlers twice.
	/// GameHeadManagerS.Start_MainGame keeps its own flag to raise it only once, but other callers
	/// get no such guard from this class.
	/// </summary>
	public static void OnStart_KingdomCrossingGameFunc() {
		if (OnStart_KingdomCrossingGame != null) {
				OnStart_KingdomCrossingGame();
		}
	}
	
	public static void OnPlayerGotHitFunc() {
		if (OnPlayerGotHit != null) {
				OnPlayerGotHit();
		}
	}
	
	public static void OnPlayerGotHit_SideFunc() {
		if (OnPlayerGotHit_Side != null) {
				OnPlayerGotHit_Side();
		}
	}
	
	public static void OnPlayerGotHit_FrontFunc() {
		if (OnPlayerGotHit_Front != null) {
				OnPlayerGotHit_Front();
		}
	}
	
	public static void OnPlayerOffScreenFunc() {
		if (OnPlayerOffScreen != null) {
				OnPlayerOffScreen();
		}
	}
	
	public static void OnTouchDownFunc() {
		if (OnTouchDown != null) {
				OnTouchDown();
		}
	}
	
	public static void OnTouchUpFunc() {
		if (OnTouchUp != null) {
				OnTouchUp();
		}
	}
}
