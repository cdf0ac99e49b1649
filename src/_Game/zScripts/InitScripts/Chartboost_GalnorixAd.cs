/*
 * Connects the game to the Chartboost SDK. Start spawns the SDK prefab as a child and, 0.2 s
 * later, caches both a rewarded video and an interstitial. OnEnable hooks the SDK callbacks and
 * the game's CrossingEvents, and OnDisable removes the same set. Game code raises CrossingEvents
 * to cache or show ads, and On_CB_ShowChartboost counts calls so it shows at most one ad per call.
 * Most SDK callbacks only log, but a completed rewarded video passes its reward to
 * GameDataManager.
 */
using UnityEngine;

public class Chartboost_GalnorixAd : MonoBehaviour {

	ChartboostSDK.CBInPlay inPlayAd;
	/// <summary>
	/// Created in Start. On_CB_ShowChartboost and didCompleteRewardedVideo call into it, so they
	/// rely on Start having already run.
	/// </summary>
	GameDataManager _dataManager;
	public GameObject ChartboostPrefab;
	private GameObject ChartBoostInstance;
	public int lastVideoTurn;
	/// <summary>
	/// Loaded in Start and reread after each SetAmountOfPlays. The ad decision in
	/// On_CB_ShowChartboost uses curAmountOfPlay instead.
	/// </summary>
	int amount_Of_Plays;
	
		
		/// <summary>
		/// Static, so it is shared by every instance and survives scene changes. It counts
		/// On_CB_ShowChartboost calls for the current run and is not loaded from saved data.
		/// </summary>
		public static int curAmountOfPlay = 0;


	public int ShowVideoPerTurn = 2;
	/// <summary>
	/// Period for rewarded videos: from the third call onward, every call divisible by this value
	/// shows a video.
	/// </summary>
	int delays = 3;

	/// <summary>
	/// Order matters here. The data manager must exist before any play count is read. The cache
	/// requests are deferred until after the prefab has been spawned.
	/// </summary>
	void Start () {
		
		_dataManager = new GameDataManager ();

		amount_Of_Plays = _dataManager.GetAmountOfPlays ();	
		
		
		if(ChartboostPrefab != null)
		{
			ChartBoostInstance = Instantiate(ChartboostPrefab, transform.position, Quaternion.identity) as GameObject;
			// Parenting the SDK instance ties its lifetime to this object, so destroying this
			// object destroys it too.
			ChartBoostInstance.transform.parent = gameObject.transform;
		}else{
			Debug.LogWarning("Missing Chartboost Prefab");
		}
		
		// Invoke finds the method by its string name, so renaming On_CB_CatchAll_Chartboost stops
		// this call without any compile error.
		Invoke("On_CB_CatchAll_Chartboost", 0.2f);
		
  }

  /// <summary>
  /// These are static events, so they keep a reference to this component. Every handler added here
  /// needs a matching removal in OnDisable; otherwise a disabled or destroyed object would still
  /// receive SDK callbacks.
  /// </summary>
  void OnEnable() {

		// Listen to all impression-related events
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		ChartboostSDK.Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps += didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps += didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps += didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		ChartboostSDK.Chartboost.didFailToRecordClick += didFailToRecordClick;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCacheInPlay += didCacheInPlay;
		ChartboostSDK.Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		ChartboostSDK.Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		ChartboostSDK.Chartboost.willDisplayVideo += willDisplayVideo;
		
		// These game-level events let other scripts request ads without referencing the SDK. The
		// handlers for them are subscribed here, alongside the SDK callbacks.
		CrossingEvents.On_CB_CacheInterstitial+= On_CB_CacheInterstitial;
		CrossingEvents.On_CB_ShowInterstitial+= On_CB_ShowInterstitial;
		CrossingEvents.On_CB_CacheRewardedVideo+= On_CB_CacheRewardedVideo;
		CrossingEvents.On_CB_ShowRewardedVideo+= On_CB_ShowRewardedVideo;
		CrossingEvents.On_CB_ShowChartboost += On_CB_ShowChartboost;
  }
  void OnDisable() {

		// Remove event handlers
		ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		ChartboostSDK.Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps -= didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps -= didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps -= didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps -= didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		ChartboostSDK.Chartboost.didFailToRecordClick -= didFailToRecordClick;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCacheInPlay -= didCacheInPlay;
		ChartboostSDK.Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		ChartboostSDK.Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		ChartboostSDK.Chartboost.willDisplayVideo -= willDisplayVideo;
		
		CrossingEvents.On_CB_CacheInterstitial-= On_CB_CacheInterstitial;
		CrossingEvents.On_CB_ShowInterstitial-= On_CB_ShowInterstitial;
		CrossingEvents.On_CB_CacheRewardedVideo-= On_CB_CacheRewardedVideo;
		CrossingEvents.On_CB_ShowRewardedVideo-= On_CB_ShowRewardedVideo;
		CrossingEvents.On_CB_ShowChartboost -= On_CB_ShowChartboost ;
  }
	
	
	
	/// <summary>
	/// Each of these four handlers forwards one request to the SDK, always at the Default location.
	/// </summary>
	void On_CB_ShowRewardedVideo()
	{
		ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
	}
	
	void On_CB_CacheRewardedVideo()
	{
		ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
	}
	
	void On_CB_ShowInterstitial()
	{
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
	
	void On_CB_CacheInterstitial()
	{
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}
	
	/// <summary>
	/// Requests both ad types in one go, so a later show call can find an ad already loaded.
	/// </summary>
	void On_CB_CatchAll_Chartboost()
	{
		ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}
	
	
	/// <summary>
	/// Each call advances the saved play count and the session counter, then picks at most one ad.
	/// </summary>
	void On_CB_ShowChartboost()
		{
		// Increments the stored count first, then reads it back, so amount_Of_Plays reflects this
		// play.
		_dataManager.SetAmountOfPlays ();
		amount_Of_Plays = _dataManager.GetAmountOfPlays ();	
			
			
			bool showVideo =false;
			bool showInter =false;
		
		
		curAmountOfPlay ++ ;
			
		// The branches are tested in order, and the first match wins. Call 1 shows a video; calls
		// 3, 6, 9, 12 show videos; calls 5, 10, 20, 25 show interstitials; call 15 is divisible by
		// 3, so it shows a video. Calls 2, 4, 7 and 8 show nothing.
		if (curAmountOfPlay == 1){showVideo = true; }
		else if (curAmountOfPlay >= 3 && curAmountOfPlay % delays == 0){showVideo = true; }
		else	if (curAmountOfPlay >= 5 && curAmountOfPlay % 5 == 0){showInter =true; }
			
			
			// Local, so it resets on every call. It only stops a video and an interstitial from
			// both starting within the same call.
			bool hasVideoPlayed = false;
			
			if(showVideo&& !hasVideoPlayed)
			{
				hasVideoPlayed =true;
				ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
			}
			
			 if  (!hasVideoPlayed &&showInter){hasVideoPlayed =true; ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);}
		
	}

	/// <summary>
	/// The SDK callbacks from here down only write to the log. The exceptions are the should*
	/// handlers, which return true, and didCompleteRewardedVideo.
	/// </summary>
	void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
	}
	
	void didDismissInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didDismissInterstitial: " + location);
	}
	
	void didCloseInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didCloseInterstitial: " + location);
	}
	
	void didClickInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didClickInterstitial: " + location);
	}
	
	void didCacheInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheInterstitial: " + location);
	}
	
	bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("shouldDisplayInterstitial: " + location);

		// Return true if you want this interstitial to be shown. If for some reason you don't want to show the interstitial at this point
		// in your code, return false and keep track of the location parameter that you get so you can display the interstitial later 
		// using Chartboost.showInterstitial(location) when you're ready.
		
		return true;
	}

	void didDisplayInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayInterstitial: " + location);
	}

	void didFailToLoadMoreApps(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {	
		Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	void didDismissMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didDismissMoreApps at location: {0}", location));
	}
	
	void didCloseMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}
	
	void didClickMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didClickMoreApps at location: {0}", location));
	}
	
	void didCacheMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}
	
	bool shouldDisplayMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location));

		// Return true if you want this MoreApps page to be shown. If for some reason you don't want to show the MoreApps page at this point
		// in your code, return false and keep track of the location parameter that you get so you can display MoreApps later 
		// using Chartboost.showMoreApps(location) when you're ready.
		
		return true;
	}

	void didDisplayMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayMoreApps: " + location);
	}

	void didFailToRecordClick(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
	}

	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didCloseRewardedVideo: " + location);
	}
	
	void didClickRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didClickRewardedVideo: " + location);
	}
	
	void didCacheRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheRewardedVideo: " + location);
	}
	
	/// <summary>
	/// Always returns true, so the SDK shows every rewarded video it is asked to show.
	/// </summary>
	bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		return true;
	}
	
	/// <summary>
	/// The only SDK callback that changes game data. It hands the reward amount reported by the SDK
	/// to SetGameGold.
	/// </summary>
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward) {
		
		
		_dataManager.SetGameGold(reward);
	}
	
	void didDisplayRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayRewardedVideo: " + location);
	}
	
	void didCacheInPlay(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheInPlay called: " + location);
	}
	
	void didFailToLoadInPlay(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {	
		Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
	/// <summary>
	/// Takes no location, unlike the other callbacks; it only logs.
	/// </summary>
	void didPauseClickForConfirmation() {
		Debug.Log("didPauseClickForConfirmation called");
	}
	
	void willDisplayVideo(ChartboostSDK.CBLocation location){
  		
		Debug.Log("willDisplayVideo: " + location);
	}
}
