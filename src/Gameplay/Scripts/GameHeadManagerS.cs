/*
 * Sets up the saved world when the scene starts and drives the free-lotto button after game over.
 * Awake reads the world type from GameDataManager. Start then activates that world's objects,
 * gives the active manager object to GameResourceAccountManager, reads whether the lotto is
 * available, subscribes to OnGameOverMenuSetActive, and schedules the title fade and music 0.7 s
 * later. When the game-over event arrives, it shows either the play label or a countdown that a
 * coroutine refreshes each second until no time remains. Play_FreeLottoNow loads the lotto scene
 * only once that ready flag is set.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameHeadManagerS : MonoBehaviour 
{
	[Header("Account Manager Object")]
	public GameObject AccountManager;
	
	private GameResourceAccountManager _accountManager;
	
	[Header("Level GameManager Objects")]
	public GameObject KingdomCity;
	public GameObject MotorCity;
	
	[Header("Level Start SideWalks")]
	public GameObject KingdomCity_Start;
	public GameObject MotorCity_Start;
	
	private GameObject Current_GameManagerObj;
	
	private GameDataManager _savedData;
	
	private LEVEL_TYPE CurrentLevelType;
	
	private bool _canWePlayLotto;
	
	[Header("NGUI Lotto Labels")]
	public UILabel Play_Lotto_Label;
	public UILabel TimeLeft_Lotto_Label;
	
	[Header("NGUI Tween Sprite")]
	public TweenAlpha StartTitle_TweenAlpha;
	
	private bool _isGameStarted = false;
	
	private bool _isPlayLottoBTN_Ready = false;
	
	private TimeSpan _lotto_timeLeft;
	private string _lottoTime_str_text;
	private string _lottoTime_str_h;
	private string _lottoTime_str_m;
	private string _lottoTime_str_s;
	
	
	void Awake() 
	{
		_savedData = new GameDataManager();
		
		CurrentLevelType = _savedData.GetCurrentWorld();
		
	}

	void Start ()
	{
		
		_accountManager = AccountManager.GetComponent<GameResourceAccountManager>();
		
		DefineWorld(CurrentLevelType);
		
		// This must run after DefineWorld, which fills Current_GameManagerObj. For a level type
		// outside DefineWorld's two cases, the account manager receives null.
		_accountManager.GameManagerObj = Current_GameManagerObj;
		
		_canWePlayLotto = _savedData.CanWePlayLotto();
		
		// Removed again in OnDisable. Otherwise the static event would keep calling this component
		// after it is gone.
		CrossingEvents.OnGameOverMenuSetActive += CrossingEvents_OnGameOverMenuSetActive;
		
		Invoke("tweenStartTitleAlpha",0.7f);
	}
	
	/// <summary>
	/// For example, in MOTOR_CITY the theme plays at volume 0.10 and the city ambience at 0.42,
	/// both with tween 0.2. Any level type not listed starts no audio.
	/// </summary>
	void manageAudio()
	{
		switch(CurrentLevelType)
		{
			case LEVEL_TYPE.KINGDOM_CITY:
				CrossingEvents.On_MusicThemeMainAudioFunc(true,0.12f,0.2f);
			break;
			case LEVEL_TYPE.MOTOR_CITY:
				CrossingEvents.On_MusicThemeMainAudioFunc(true,0.10f,0.2f);
				CrossingEvents.On_MotorCity_AudioFunc(true,0.42f,0.2f);
			break;
		}
	}
	
	void OnDisable()
	{
		CrossingEvents.OnGameOverMenuSetActive -= CrossingEvents_OnGameOverMenuSetActive;
	}
	
	private void DefineWorld(LEVEL_TYPE _currentLevelType)
	{
		switch (_currentLevelType)
		{
			case LEVEL_TYPE.KINGDOM_CITY:
				KingdomCity_Start.SetActive(true);
				KingdomCity.SetActive(true);
				Current_GameManagerObj=KingdomCity;
			break;
			case LEVEL_TYPE.MOTOR_CITY:
				MotorCity_Start.SetActive(true);
				MotorCity.SetActive(true);
				Current_GameManagerObj=MotorCity;
			break;
		}
	}
	
	public void DoCalculateFinalGoldEarned()
	{
		if(Current_GameManagerObj != null)
		{
			Current_GameManagerObj.SendMessage("CalculateFinalGoldEarned",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// The flag lets the start event fire at most once per instance, even if the play action is
	/// triggered repeatedly.
	/// </summary>
	public void Start_MainGame()
	{
		if(!_isGameStarted)
		{
			CrossingEvents.OnStart_KingdomCrossingGameFunc();
			_isGameStarted = true;
		}
	}
	
	private void tweenStartTitleAlpha()
	{
		StartTitle_TweenAlpha.enabled = true;
		manageAudio();
	}
	
	private void CrossingEvents_OnGameOverMenuSetActive()
	{
		if(_canWePlayLotto)
		{
			TimeLeft_Lotto_Label.gameObject.SetActive(false);
			Play_Lotto_Label.gameObject.SetActive(true);
			
			_isPlayLottoBTN_Ready = true;
		}
		else
		{
			Play_Lotto_Label.gameObject.SetActive(false);
			
			_isPlayLottoBTN_Ready = false;
			
			TimeLeft_Lotto_Label.gameObject.SetActive(true);
			
			start_LottoTimer();
		}
	}
	
	
	public void Play_FreeLottoNow()
	{
		if (_isPlayLottoBTN_Ready)
		{
			CrossingEvents.OnStopAllGame_AudioFunc();
			
			StopAllCoroutines();
			
			Application.LoadLevel("lotto_gift_scene");
		}
	}
	
	
	private void start_LottoTimer()
	{
		// The time is computed once here before the coroutine starts, so the label shows a value
		// immediately instead of after the first one-second wait.
		calculate_LottoTimeLeft();
		
		StartCoroutine(showTimeLeft_NextLotto());
	}
	
	
	/// <summary>
	/// For example, 1 h 5 min 9 s remaining gives "Lotto Is Coming 01 05 09". Once hours, minutes
	/// and seconds are all zero or negative, the countdown label is swapped for the play label.
	/// </summary>
	private void calculate_LottoTimeLeft()
	{
		_lotto_timeLeft = _savedData.GetTimeLeftToNext_Lotto();
		
		
		_lottoTime_str_h = string.Format("{0:00}", _lotto_timeLeft.Hours); 
		_lottoTime_str_m = string.Format("{0:00}", _lotto_timeLeft.Minutes);		
		_lottoTime_str_s = string.Format("{0:00}", _lotto_timeLeft.Seconds);
		
		_lottoTime_str_text = "Lotto Is Coming "+_lottoTime_str_h+" "+_lottoTime_str_m+" "+_lottoTime_str_s;
		
		
		
		if(_lotto_timeLeft.Hours <=0 && _lotto_timeLeft.Minutes <=0 && _lotto_timeLeft.Seconds <=0)
		{
			// Setting this flag is what ends the while loop in showTimeLeft_NextLotto after its
			// current wait.
			_canWePlayLotto = true;			
			
			StopCoroutine("showTimeLeft_NextLotto");
			
			TimeLeft_Lotto_Label.gameObject.SetActive(false);			
			Play_Lotto_Label.gameObject.SetActive(true);
			
			_isPlayLottoBTN_Ready = true;
		}
		else
		{
			TimeLeft_Lotto_Label.text = _lottoTime_str_text;
		}
	}
	
	private IEnumerator showTimeLeft_NextLotto()
	{
		while (!_canWePlayLotto)
		{
			calculate_LottoTimeLeft();
		
			yield return new WaitForSeconds(1f);
		}
	}
}
