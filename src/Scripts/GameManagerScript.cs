using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameManagerScript : TouchManagerLogic
{

	//Level Type
	[HideInInspector] public LEVEL_TYPE ThisLevelType;

	//Scene data
	[HideInInspector] public string _sceneToLoad;

	[Header("Testing")]
	public bool IS_DEBUG;
	public bool IS_DEBUG_CameraFollow;
	public bool StartGameTestMode;

	//scene lights
	public Light MainLight;
	public Light BounceLight;

	//GameOver menu properties
	[Header("Game Over Menu")]
	public GameObject GameOverObject;
	public UILabel BestScoreLabel;
	public UILabel TotalGoldRewardLabel;
	public UILabel GoldScoreBonusLabel;
	public UILabel GoldCollectedLabel;
	private int curGameGold = 0;


	private UILabel[] _currentGoldUILabelArray;

	private bool IS_GAME_OVER_SHOWING = false;
	/// <summary>
	/// This field is static, so it outlives a scene reload; Start resets it to false.
	/// </summary>
	public static bool PLAYER_IS_HIT = false;

	private bool GameOverMenu_is_called = false;


	private bool _isStartTilesCreated = false;

	private bool _isSideWTurn = false;
	private int random_int_number;


	//Camera manager
	private GameObject _cameraMangagerObj;
	private Transform _cameraMangagerObjTr;

	//MAIN TRANSFORM GAEMMANAGER COMPONENT
	private Transform _mainTr;

	//ACTIVE PLAYER COMPONENT
	private GameObject _activePlayer;
	private PlayerManagerOpt _playerScript;
	private Transform _activePlayerTr;

	private Vector3 _playerPosOnViewPort;



	//------Tiles Section-------//
	[Header("Ground Tiles")]
	public List<GameObject> GroundTilesList;
	[Header("Road Tiles")]
	public List<GameObject> RoadTileList;

	//Last one to spawn next to
	private GameObject LastOneToSpawnNextTo;
	private GroundTile LastOneToSpawnNextToScript;

	private int lastSideWalk_intNum = 0;
	private int lastRoad_intNum = 0;



	//------Vehicle Section-------//
	[Header("Vehicle Section")]
	//Nornmal vehicle list
	public List<GameObject> VehicleList;

	//Special vehicles
	public List<GameObject> SpecialVehicleList;
	[HideInInspector] public List<GameObject> _airVehicleList;
	[HideInInspector] public List<GameObject> _emergencyVehicleList;
	[HideInInspector] public List<GameObject> _partyVehicleList;

	//Train vehicle list. Two random trains, crossing kingdom and crossing road
	public List<GameObject> TrainVehicleList;
	public List<GameObject> StreetTrainVehicleList;

	//--------Speciall Vehicle section--------//
	private bool _is_SpVeh_Available = false;
	private bool _have_EM_Veh = false;
	private bool _have_Air_Veh = false;
	private bool _have_Party_Veh = false;

	public int Tile_Amount_OFFSET = 10;
	private int last_EmergencyVeh_num = 0;
	private int cur_EmergencyVeh_num = 0;
	private int last_PartyVeh_num = 0;
	private int cur_PartyVeh_num = 0;
	private int last_SP_num = 0;

	private KingdomChance _kingdomChance;

	private float _w;
	private float _h;
	private string current_SP_Chance = string.Empty;




	//Score Label
	//NGUI LABEL CONTROL
	[Header("Score NGUI Label")]
	public UILabel SCORE_GUI_TEXT;
	private float _newFontSize = 0;
	private int defaultFontSize = 45;

	//score and gold settings
	private int ScoreGoldDivisionFactor = 2;
	private int score = 0;
	private int bestScore = 0;
	private int amountOfThisGameCoin = 0;

	private Light _directionalLight;

	//Player feeback
	private PlayerDataFeedBack _player_FeedBack;
	[Header("Player Feedback")]
	public GameObject TextData;

	//camera movement
	private float cameraSpeed = 3f;
	private float cameraSpeedHor = 6f;


	private bool _isPlayerALive = true;

	//OBJECT POOLING VARIABLES ********
	private Vector3 objectPoolingVector3 = Vector3.zero;

	private GameObject[] sideWalk_ObjectPool;
	private GameObject[] road_ObjectPool;

	private Collider[] sideWalk_ObjectPoolCollider;
	private Collider[] road_ObjectPoolCollider;

	private GroundTile[] sideWalk_ObjectPoolScripts;
	private GroundTile[] road_ObjectPoolScripts;


	//variables
	public List<GameObject> freeSideWalkList;
	public List<GameObject> freeRoadList;
	//*******






	private Vector4[,] LightColors = {
			{	
				new Vector4(249,235,198,0.75f),
				new Vector4(207,208,113,0.3f),
				new Vector4(44, 180.69f, 183.6477f, 0)
			},
			{	
				new Vector4(0,132,197,0.64f),
				new Vector4(78,154,144,0.05f),
				new Vector4(44, 180.69f, 183.6477f, 0)
			},
			{	
				new Vector4(186,4,127,0.93f),
				new Vector4(221,178,86,0.43f),
				new Vector4(23.19f, 138.23f, 158.95f, 0)
			}
		
		};


	//DATA MANAGER COMPONENT
	private GameDataManager _savedData;



	private bool IS_SKY_CREATURE_CALLED = false;
	public bool IsPlayerAlive
	{

		get{
			return _isPlayerALive;
		}
		set{
			_isPlayerALive = value;
		}

	}



	//DELAGATE AND EVENTS
	private List<Action> _allSceneFunc;

	private int frameFreq = 30;
	private bool _isCheated = false;


	/// <summary>
	/// The events are static and outlive this object after LoadLevel. Each subscription made in
	/// Start has its removal here.
	/// </summary>
	void OnDisable(){

		CrossingEvents.OnOneStepAhead -= GameManagerScript_OnOneStepAhead;
		CrossingEvents.OnTileDestroyed -= GameManagerScript_OnTileDestroyed;
		CrossingEvents.OnPlayerGotHit -= CrossingEvents_OnPlayerGotHit;
		CrossingEvents.OnBackKeyPress -= OnBackKeyPressed;

		CrossingEvents.OnRestartButtonGameOver -= OnRestartButtonGameOver;
		CrossingEvents.OnHomeButtonGameOver -= OnHomeButtonGameOver;
		CrossingEvents.OnPlayerFallingDownToDeath -= OnPlayerFallingDownToDeath;

		CrossingEvents.OnPlayerFeelSharpSpike -= CrossingEvents_OnPlayerFeelSharpSpike;
		CrossingEvents.OnStart_KingdomCrossingGame -= CrossingEvents_OnStart_KingdomCrossingGame;

	}


	void Start()
	{
		_w = Screen.width;
		_h = Screen.height;

		string[] probability_name = new string[2] 
		{ "EM", "PARTY" };

		int[] probability_IntArr = new int[2] 
		{ 35, 65 };

		// The names must match the strings compared in call_SpVehicle, "EM" and "PARTY". The
		// weights 35 and 65 pair with them by index.
		_kingdomChance = new KingdomChance (probability_name, probability_IntArr);

		//////////////////
		// INITILISIATION
		/////////////////

		//updating score
		_currentGoldUILabelArray = new UILabel[] { 
			GoldCollectedLabel, 
			GoldScoreBonusLabel,
			TotalGoldRewardLabel
		};

		//PLAYER IS HIT STATIC
		PLAYER_IS_HIT = false;

		//tile parameters
		lastSideWalk_intNum = (GroundTilesList.Count) - 1;
		lastRoad_intNum = (RoadTileList.Count) - 1;


		//Saved data, load saved data
		_savedData = new GameDataManager();

		_isCheated = _savedData.GetPlayerIsCheated();
		// A cheated save divides score by 20 instead of 2 when turned into gold. For example, a
		// score of 45 gives 22 gold normally and 2 when cheated.
		if(_isCheated){ScoreGoldDivisionFactor = 20;}



		//Set Level
		_sceneToLoad = _savedData.GetSceneToLoad();
		ThisLevelType = _savedData.GetCurrentWorld();

		//MAIN CAMERA MANAGER
		_mainCam = Camera.main;
		//INITIALISE CAMERA MANAGER OBJECT VARIABLES
		_cameraMangagerObj = GameObject.Find ("CameraManagerObj");
		_cameraMangagerObjTr = _cameraMangagerObj.transform;
		//INITIALISING ACTIVE PLAYER VARIABLE
		_activePlayer = GameObject.FindGameObjectWithTag ("Player");
		//INITIALISE PLAYER ON THE SCENE
		_playerScript = _activePlayer.GetComponent<PlayerManagerOpt> ();
		//INITIALISE ACTIVE PLAYER TRANSFORM COMPONENT
		_activePlayerTr = _activePlayer.transform;

		//INITIALISE ERVERYTHING NEEDED ON THE SCENE
		CrossingEvents.OnOneStepAhead += GameManagerScript_OnOneStepAhead;
		CrossingEvents.OnTileDestroyed += GameManagerScript_OnTileDestroyed;
		CrossingEvents.OnPlayerGotHit += CrossingEvents_OnPlayerGotHit;
		CrossingEvents.OnBackKeyPress += OnBackKeyPressed;
		CrossingEvents.OnRestartButtonGameOver += OnRestartButtonGameOver;
		CrossingEvents.OnHomeButtonGameOver += OnHomeButtonGameOver;
		CrossingEvents.OnPlayerFallingDownToDeath += OnPlayerFallingDownToDeath;

		CrossingEvents.OnPlayerFeelSharpSpike += CrossingEvents_OnPlayerFeelSharpSpike;
		CrossingEvents.OnStart_KingdomCrossingGame += CrossingEvents_OnStart_KingdomCrossingGame;

		//finding the start side walk tile to spawn next to
		if(!IS_DEBUG || StartGameTestMode)
		{
			// createStartTiles reads XLimit from this tile, so this must run before it.
			LastOneToSpawnNextToScript = GameObject.FindGameObjectWithTag ("start_side_walk").GetComponent<GroundTile> ();
		}
		//initing delegate
		_allSceneFunc = new List<Action>
		{
			createObjectPool
		};




		//setting up special vehicle
		specialVehiclesSetup();


		//creating object pooling
		if(!IS_DEBUG && !StartGameTestMode)
		{
			// The pool and the start tiles are built in normal play or in test mode. Pure debug
			// runs get neither, and the start sidewalk is not looked up either.
			createObjectPool();
			//creating initial tiles
			createStartTiles(Tile_Amount_OFFSET);
		}

		//check if camera follow is use
		if(IS_DEBUG_CameraFollow)
		{
			Debug.Log("start camera");
			//while update camera
			StartCoroutine("UpdateCamera");
		}

		//Game running testing
		if(StartGameTestMode)
		{
			createObjectPool();
			createStartTiles(Tile_Amount_OFFSET);
			//while update camera
			StartCoroutine("UpdateCamera");
		}

		//DIRECTIONAL LIGHT ON THE SCENE
		_directionalLight = GameObject.FindGameObjectWithTag("dir_light").GetComponent<Light>();

		//LOADING BEST SCORE
		bestScore = _savedData.GetGameScore();
		
		//Init Hotween & Tools.
		Holoville.HOTween.HOTween.DisableOverwriteManager();

		// This is delayed by 1 s after Start.
		Invoke("setUpPlayerFeedBack", 1f);


	}


	private void setUpPlayerFeedBack()
	{
		_player_FeedBack = gameObject.AddComponent<PlayerDataFeedBack>();
		_player_FeedBack.Init(_savedData.GetGameScore(),TextData);
	}

	private void specialVehiclesSetup()
	{
		//check if special vehicle stuff is exist
		if(SpecialVehicleList != null && SpecialVehicleList.Count > 0)
		{
			//true
			_is_SpVeh_Available = true;
			//disable road manager logic
			RoadManager.AirVeh_IS_On = false;
			RoadManager.PartyVeh_IS_On = false;
			RoadManager.EmergencyVeh_IS_On = false;
			//Init Lists
			_airVehicleList = new List<GameObject>();
			_emergencyVehicleList = new List<GameObject>();
			_partyVehicleList = new List<GameObject>();

			//looping vehicles list
			foreach(GameObject g in SpecialVehicleList)
			{
				//getting script
				VehicleManager _vScript = g.GetComponent<VehicleManager>();

				// Entries without a VehicleManager are skipped. EMERGENCY and PRESIDENT share one
				// list. Copies are spawned 3000 units up and deactivated until they are called.
				if(_vScript != null)
				{
					//check what is it;
					if(_vScript.VehicleType == Vehicle_type.AIR_PLANE)
					{
						// Instantiate veh
						GameObject newVeh = Instantiate(g, (transform.position+(Vector3.up*3000)), Quaternion.identity) as GameObject;
						//adding item to list
						_airVehicleList.Add(newVeh);
						//deactivate
						newVeh.SetActive(false);
					}
					else if((_vScript.VehicleType == Vehicle_type.EMERGENCY) || (_vScript.VehicleType == Vehicle_type.PRESIDENT))
					{
						// Instantiate veh
						GameObject newVeh = Instantiate(g, (transform.position + (Vector3.up * 3000)), Quaternion.identity) as GameObject;
						//adding item to list
						_emergencyVehicleList.Add(newVeh);
						//deactivate
						newVeh.SetActive(false);
					}
					else if(_vScript.VehicleType == Vehicle_type.PARTY)
					{
						// Instantiate veh
						GameObject newVeh = Instantiate(g, (transform.position + (Vector3.up * 3000)), Quaternion.identity) as GameObject;
						//adding item to list
						_partyVehicleList.Add(newVeh);
						//deactivate
						newVeh.SetActive(false);
					}
				}

			}

			//EVALUATE OPTIONAL SPECIAL VEHICLE
			if(_airVehicleList.Count > 0)
			{
				// The _have_* flags let call_SpVehicle skip a kind of vehicle with no instances.
				_have_Air_Veh = true;
			}

			if(_emergencyVehicleList.Count>0)
			{
				_have_EM_Veh = true;
			}

			if(_partyVehicleList.Count>0)
			{
				_have_Party_Veh = true;
			}



		}
	}



	private void CrossingEvents_OnStart_KingdomCrossingGame ()
	{
		StartCoroutine("UpdateCamera");
	}

	void Update()
	{

		//if that bool is fulfill, update next method perFrame
		if(IS_GAME_OVER_SHOWING == true)
		{
			// Touch input is only polled here once the game-over flag is set.
			UpdateTouch();
		}

		//forcing garbage collection once every few frames
		if (Time.frameCount % frameFreq == 0)
		{
			// This forces a full collection every 30 frames.
			System.GC.Collect();
		}


	}




	/// <summary>
	/// This runs each queued action with one fixed step between them.
	/// </summary>
	private IEnumerator createScene()
	{
		
		for (int _a = 0; _a < _allSceneFunc.Count; _a++) {
			_allSceneFunc[_a]();
			yield return new WaitForFixedUpdate();
			if(_a + 1 >= _allSceneFunc.Count)
			{
				StopCoroutine("createScene");
			}
		}



	}



	private void createObjectPool()
	{


		//SIDE WALK
		//creating scroller pooling - RoadTiles
		sideWalk_ObjectPool = new GameObject[GroundTilesList.Count];

		//Colliders
		sideWalk_ObjectPoolCollider = new Collider[GroundTilesList.Count];

		//bclass
		sideWalk_ObjectPoolScripts = new GroundTile[GroundTilesList.Count];

		freeSideWalkList = new List<GameObject>();

		for (int _i = 0; _i < GroundTilesList.Count; _i++) {


			// Pooled copies are parked 1000 units back on z from the prefab's position until they
			// are placed.
			sideWalk_ObjectPool[_i] = Instantiate(GroundTilesList[_i], new Vector3(GroundTilesList[_i].transform.position.x,GroundTilesList[_i].transform.position.y,GroundTilesList[_i].transform.position.z - 1000), Quaternion.identity) as GameObject;

			sideWalk_ObjectPoolCollider[_i] = sideWalk_ObjectPool[_i].collider;

			sideWalk_ObjectPoolScripts[_i] = sideWalk_ObjectPool[_i].GetComponent<GroundTile>();
			sideWalk_ObjectPoolScripts[_i].ArrayIndex = _i;

			freeSideWalkList.Add(sideWalk_ObjectPool[_i]);
			// Is_Free is the only marker getRandomAvailable checks. A tile must be set false when
			// placed, or it can be picked twice.
			sideWalk_ObjectPoolScripts[_i].Is_Free = true;

		}





		//ROAD SECTION
		//creating scroller pooling - RoadTiles
		road_ObjectPool = new GameObject[RoadTileList.Count];

		//Colliders
		road_ObjectPoolCollider = new Collider[RoadTileList.Count];

		//bclass
		road_ObjectPoolScripts = new GroundTile[RoadTileList.Count];

		freeRoadList = new List<GameObject>();

		for (int _i = 0; _i < RoadTileList.Count; _i++) {

			road_ObjectPool[_i] = Instantiate(RoadTileList[_i], new Vector3(RoadTileList[_i].transform.position.x,RoadTileList[_i].transform.position.y,RoadTileList[_i].transform.position.z - 1000), Quaternion.identity) as GameObject;

			road_ObjectPoolCollider[_i] = road_ObjectPool[_i].collider;

			road_ObjectPoolScripts[_i] = road_ObjectPool[_i].GetComponent<GroundTile>();
			road_ObjectPoolScripts[_i].ArrayIndex = _i;

			freeRoadList.Add(road_ObjectPool[_i]);
			road_ObjectPoolScripts[_i].Is_Free = true;

		}



	}
	
	private void createRandomSetting()
	{



		// The int Range picks 0, 1 or 2, one row of LightColors each. Components x to z become
		// Color32 bytes and w becomes the intensity.
		int _i = UnityEngine.Random.RandomRange(0,3);

		MainLight.color = new Color32((byte)(LightColors[_i,0].x), (byte)(LightColors[_i,0].y), (byte)(LightColors[_i,0].z), 255);
		MainLight.intensity = LightColors[_i,0].w;
		BounceLight.color = new Color32((byte)(LightColors[_i,1].x), (byte)(LightColors[_i,1].y), (byte)(LightColors[_i,1].z), 255);
		BounceLight.intensity = LightColors[_i,1].w;


	}
	
	
	private void AppRated(string result) { }


	private void showGameOverMenu()
	{


		bool _appRateJustPop = false;
		_savedData.SetNumberOfGame_Played();
		int _gameNumberPlayed = _savedData.GetNumberOfGame_Played();
		// The count is incremented before it is read, so the rating prompt shows only on the third
		// finished game. Every other game fires the Chartboost event instead.
		if(_gameNumberPlayed == 3)
		{
			_appRateJustPop = true;
		}

		if(_appRateJustPop)
		{
			NativeToolkit.RateApp("Rate Kingdom Crossing", "Please take a moment to rate Kingdom Crossing", "Rate Now",
			                      "Later", "No, Thanks", "YOUR_APP_STORE_ID", AppRated);
		}

		if(!_appRateJustPop)
		{
			//Show Chartboost counter
			CrossingEvents.On_CB_ShowChartboostFunc();
		}

		
		//Show Game Over Menu Panel
		GameOverObject.SetActive(true);
		//Game Over Panel Init
		CrossingEvents.OnGameOverMenuSetActiveFunc();
		//Current Best Score (disregard new best score)
		BestScoreLabel.text = "Best Score " + string.Format("{0:00}",bestScore);

		// bestScore has already been raised by the death handlers, so a new best from this run is
		// what the label shows.
		int _getBonusGold = getBonusGold();
		//save current game gold
		_savedData.SetGameGold(_getBonusGold);

	}

	private int getBonusGold()
	{
		// This is integer division, so the remainder is dropped. A score of 1 with the factor at 2
		// gives 0.
		return score/ScoreGoldDivisionFactor;
	}

	private void CalculateFinalGoldEarned()
	{
		
		int _savedGold =  getBonusGold();
		StartCoroutine(changeNumber(_savedGold));



	}

	/// <summary>
	/// This counts up the three labels in turn: collected gold, then the score bonus, then the
	/// total. It adds one per 0.03 s, so a total of 100 takes about 3 s to reach.
	/// </summary>
	private IEnumerator changeNumber(int max)
	{

			int curGoldAmount = 0;
			int goldBonus = 0;
			int totalGold = curGameGold + max;

			int proccess = 1;
			int counter = 0;

			UILabel _cur = _currentGoldUILabelArray[0];

			bool showGoldCoin_2dFX  = false; 


			while (true) {
		
				//gold collected
				if(proccess == 1)
				{
			
					if(!showGoldCoin_2dFX)
					{
						// The coin effect only starts when the total is above 2. It is only
						// stopped at the end if it was started here.
						if(totalGold > 2)
						{
							CrossingEvents.On_GoldCoin_FX01_2DFunc(true);
							showGoldCoin_2dFX = true;
						}
					}
					

					if(curGoldAmount < curGameGold)
					{
						curGoldAmount++;
						_currentGoldUILabelArray[0].text = string.Format("{0:00}",curGoldAmount);
					}
					else
					{
						proccess = 2;
					}

				}
				//Bonus from playing
				else if(proccess == 2)
				{
					if(goldBonus < max)
					{
						goldBonus++;
						_currentGoldUILabelArray[1].text = string.Format("{0:00}",goldBonus);
					}
					else
					{
						proccess = 3;
					}
				}
				//total gold
				else if(proccess == 3)
				{
					if(counter < totalGold)
					{
						counter++;
						_currentGoldUILabelArray[2].text = string.Format("{0:00}",counter);
					}else
					{
				

						if(showGoldCoin_2dFX)
						{
							CrossingEvents.On_GoldCoin_FX01_2DFunc(false);
						}

						yield break;
					}		


				}

				yield return new WaitForSeconds(0.03f);
			}

	}

















	//method for when restart button for game over is tap
	private void OnRestartButtonGameOver()
	{
		// Audio and coroutines are stopped before the reload so nothing keeps acting on the old
		// scene.
		CrossingEvents.OnStopAllGame_AudioFunc();
		//stop all coroutine
		StopAllCoroutines();
		//Restarting Crossing Level
		Application.LoadLevel(_sceneToLoad);
	}

	//method for when home button for game over is tap
	private void OnHomeButtonGameOver()
	{
		CrossingEvents.OnStopAllGame_AudioFunc();
		//stop all coroutine
		StopAllCoroutines();
		//Back to Start Scene
		Application.LoadLevel("game_startMenu");
	}





	//method for controlling lights
	private void setLight(bool lightIsOn)
	{

		if(lightIsOn == false)
		{
			_directionalLight.shadows = LightShadows.None;
		}
		else if(lightIsOn == true)
		{
			_directionalLight.shadows = LightShadows.Hard;
		}

	}





	//if there is an event calle player to move to a new position, player will add 1 point
	private void GameManagerScript_OnOneStepAhead ()
	{
		//update score
		score++;
		// The "00" format pads to two digits, so 7 shows as "07".
		SCORE_GUI_TEXT.text = string.Format("{0:00}",score);


		//do we have special vehicle
		if(_is_SpVeh_Available)
		{
			//sending player to it
			CrossingEvents.On_PlayerMoveToNewPositionFunc(_activePlayerTr.position.x);
			//calling the specal vehicles
			call_SpVehicle(score);
		}




	}

	//delete tile from object pool and move it to other side
	private void GameManagerScript_OnTileDestroyed ()
	{
		//create tiles
		createTile();

	}

















	//method that get call when plyaer got hit by obstacles
	private void CrossingEvents_OnPlayerGotHit ()
	{
		//best score
		if(score > bestScore)
		{
			_savedData.SetGameScore(score);
			bestScore = score;


		}

		_isPlayerALive = false;


		// Stopping by name only works because UpdateCamera is always started by its string name.
		StopCoroutine("UpdateCamera");


		//camera zoom out effect using hotween tools
		Holoville.HOTween.HOTween.To(Camera.main, 0.75f,
		                             new Holoville.HOTween.TweenParms().Prop("orthographicSize", 60f));
		
		// This runs the orthographicSize tween toward 60 over 0.75 s alongside the centering loop.
		StartCoroutine("cameraZoom_Update");


	}

	//fallout event
	private void OnPlayerFallingDownToDeath()
	{

		//best score
		if(score > bestScore)
		{
			_savedData.SetGameScore(score);
			bestScore = score;
		}

		_isPlayerALive = false;
		
		StopCoroutine("UpdateCamera");
		// The falling death gives the menu a 0.4 s delay and the spike death 0.8 s. Neither path
		// sets GameOverMenu_is_called.
		Invoke("showGameOverMenu",0.4f);
	} 


	//method feel sharp
	private void CrossingEvents_OnPlayerFeelSharpSpike ()
	{
		//best score
		if(score > bestScore)
		{
			_savedData.SetGameScore(score);
			bestScore = score;
		}
		
		_isPlayerALive = false;
		StopCoroutine("UpdateCamera");
		Invoke("showGameOverMenu",0.8f);
	} 





	


	//calling special vehicles
	private void call_SpVehicle(int _curScore)
	{


		//check if we have
		if(last_SP_num == 0)
		{
			//generate
			//seeding random
			UnityEngine.Random.seed = DateTime.Now.Millisecond;
			// The first step only sets a threshold of 7 to 11, since the int Range upper bound is
			// exclusive. After that, a roll is made on every step once the score reaches the
			// threshold. The threshold only moves on when a vehicle is actually called, so a roll
			// that lands on an unavailable or already active vehicle is retried on the next step.
			last_SP_num = UnityEngine.Random.Range(7,12);
		}
		else if(_curScore >= last_SP_num)
		{
			//asking kingdom chance to help us
			current_SP_Chance = _kingdomChance.TryYourChance();


			//check emergency vehicle
			if(current_SP_Chance == "EM")
			{
				//do we have EM vehicle
				if(_have_EM_Veh && !RoadManager.EmergencyVeh_IS_On)
				{
					//add number again
					//seeding random
					UnityEngine.Random.seed = DateTime.Now.Millisecond;
					// This pushes the next emergency call 12 to 24 points further along.
					last_SP_num = last_SP_num + UnityEngine.Random.Range(12,25);
					//calling emergency vehicle
					CrossingEvents.On_Call_SP_VehicleFunc(Vehicle_type.EMERGENCY);
				}
			}
			else if(current_SP_Chance == "PARTY")
			{
				//check if we have party vehicle
				if(_have_Party_Veh && !RoadManager.PartyVeh_IS_On)
				{
					//add number again
					//seeding random
					UnityEngine.Random.seed = DateTime.Now.Millisecond;
					// This pushes the next party call 8 to 25 points further along.
					last_SP_num = last_SP_num + UnityEngine.Random.Range(8,26);
					//call party vehicle
					CrossingEvents.On_Call_SP_VehicleFunc(Vehicle_type.PARTY);

				}


			}


		}

	}


	





	private IEnumerator cameraZoom_Update()
	{
		while (_isPlayerALive == false) {

			//center player on the camera
			centerPlayerOnCamera();

			yield return new WaitForFixedUpdate();
		}
	}
	

	/// <summary>
	/// Viewport y drives world x and viewport x drives world z. Inside the bands 0.5–0.6 and
	/// 0.4–0.51 the camera holds still, otherwise it moves at 80 units a second.
	/// </summary>
	private void centerPlayerOnCamera()
	{
		
		//get player position on view port
		_playerPosOnViewPort = _mainCam.WorldToViewportPoint(_activePlayerTr.position);


		//horizontal x position
		if (_playerPosOnViewPort.y < 0.5f) {

			cameraSpeed = -80;
			
		} else if (_playerPosOnViewPort.y > 0.6f) {

			cameraSpeed = 80;
			
		} else if (_playerPosOnViewPort.y <= 0.6f && _playerPosOnViewPort.y >= 0.5f) {

			cameraSpeed = 0;	
			
		}


		//vertical Z position (Y axis in viewport)
		if (_playerPosOnViewPort.x < 0.4f) {

			cameraSpeedHor = 80;
			
		} else if (_playerPosOnViewPort.x > 0.51) {

			cameraSpeedHor = -80;
			
		} else if (_playerPosOnViewPort.x <= 0.51f && _playerPosOnViewPort.x >= 0.4) {

			cameraSpeedHor = 0;
			
		}




		//show gameOver
		if(GameOverMenu_is_called == false && IS_SKY_CREATURE_CALLED == false)
		{
			// cameraZoom_Update calls this every fixed step while dead, so the flag makes sure the
			// menu is only scheduled once. It is skipped after a sky creature summon, which queues
			// its own menu.
			GameOverMenu_is_called = true;
			Invoke("showGameOverMenu",1f);
		}






		//moving camera
		//vector3 based camera movement
		_cameraMangagerObjTr.position += ((Vector3.right * cameraSpeed) + (Vector3.forward* cameraSpeedHor)) * Time.deltaTime;







	}
	
	
	
	private IEnumerator UpdateCamera()
	{
		while (_isPlayerALive) {
			
			//Move Camera on player Movement 
			moveCamera();
			
			yield return new WaitForFixedUpdate();
		}
	}
	





	/// <summary>
	/// The speed tiers depend on the player's viewport y. Between 0 and 0.3 the speed is 17, from
	/// 0.3 up to 0.9 it is 210, and from 0.9 upward it is 500. At 0 or below the speed stays at the
	/// default 17 set above.
	/// </summary>
	private void moveCamera()
	{
		
		cameraSpeed = 17;
		//camera speed change base on player x position
		//**camera will be moving in z position
		_playerPosOnViewPort = _mainCam.WorldToViewportPoint(_activePlayerTr.position);
		
		//caculating camera speed
		if(_playerPosOnViewPort.y > 0f && _playerPosOnViewPort.y < 0.3f)
		{
			cameraSpeed = 17;
		}
		else if(_playerPosOnViewPort.y >= 0.3f && _playerPosOnViewPort.y < 0.9)
		{
			cameraSpeed = 210;
		}
		else if(_playerPosOnViewPort.y >= 0.9)
		{
			cameraSpeed = 500;
		}
		
		
		//VERTICAL 
		//Player go outside camera 
		if(_playerPosOnViewPort.y <= -0.02f)
		{
			
			//is call
			if(IS_SKY_CREATURE_CALLED == false)
			{
				// This runs once, when the player drops just below the viewport. The sky creature
				// is only summoned if the player script still reports the player alive, but game
				// over is queued either way.
				if(_isPlayerALive)
				{
					//best score
					if(score > bestScore)
					{
						_savedData.SetGameScore(score);
						bestScore = score;
					}
				//Sky Creature Event call
				if(_playerScript.IS_PLAYER_ALIVE)
				{
					IS_SKY_CREATURE_CALLED = true;
					CrossingEvents.OnSummonSkyCreatureFunc();
				}
				
				
				_isPlayerALive = false;
				Invoke("showGameOverMenu",0.4f);
				StopCoroutine("UpdateCamera");
				}
			}
			
			
			
		}
		
		
		//hORIZONTAL
		//player near outside the screen...
		if(_playerPosOnViewPort.x >= 0.93 || _playerPosOnViewPort.x <= 0.03f)
		{
			//summoning sky creature
			
			if(IS_SKY_CREATURE_CALLED == false)
			{
				//if player is alive
				if(_isPlayerALive)
				{
					//Player off screen
					CrossingEvents.OnPlayerOffScreenFunc();
					
					//set player alive to false
					_isPlayerALive = false;
					
					//set best score
					if(score > bestScore)
					{
						// A player within 0.03 of either side of the viewport also ends the run.
						// Here the game over is guarded by GameOverMenu_is_called.
						_savedData.SetGameScore(score);
						bestScore = score;
						
						
					}
					
					//Show game over otherwise
					if(GameOverMenu_is_called == false)
					{
						GameOverMenu_is_called = true;
						Invoke("showGameOverMenu",0.4f);
						StopCoroutine("UpdateCamera");
					}
					
					
					
				}
				
			}
			
			
			
		}
		
		
		//camera moving
		_cameraMangagerObjTr.position += Vector3.right * Time.smoothDeltaTime * cameraSpeed;

		

		
		
	}












	//saving this game gold
	private void saveThisGameGold(int goldNum)
	{
		curGameGold = goldNum;
		_savedData.SetGameGold(goldNum);
	}



	/////////////////////////////
	//OBJECT POOLING SCRIPTS//////////
	//TO  SPAWN NEXT TO 
 	private int getRandomAvailable(KINGDOM_TILE_TYPE tileType)
	{
		//role the dice to get random number
		UnityEngine.Random.seed = UnityEngine.Random.Range(1,1000);
		// A random pool slot is tried first. If that tile is in use, the first free slot in array
		// order is taken instead. If no slot is free, the random index is returned even though it
		// is in use. The seed is reset from the generator's own output on every call.
		int _value = 0;
		
		if(tileType ==  KINGDOM_TILE_TYPE.ROAD)
		{
			//generate random number for road array
			_value = UnityEngine.Random.Range(0,road_ObjectPool.Length);
			//check ifi is true
			if(road_ObjectPoolScripts[_value].Is_Free == false)
			{
				//if not find new number 0if equal to false
				for (int _i = 0; _i < road_ObjectPoolScripts.Length; _i++) {
					
					//check once again. if true
					if(road_ObjectPoolScripts[_i].Is_Free == true)
					{
						_value = _i;
						break;
					}
				}
			}
		}
		else if(tileType == KINGDOM_TILE_TYPE.SIDEWALK)
		{
			//generate random number for sidewalk array
			_value = UnityEngine.Random.Range(0,sideWalk_ObjectPool.Length);
			//check ifi is true
			if(sideWalk_ObjectPoolScripts[_value].Is_Free == false)
			{
				//if not find new number 0if equal to false
				for (int _i = 0; _i < sideWalk_ObjectPoolScripts.Length; _i++) {
					
					//check once again. if true
					if(sideWalk_ObjectPoolScripts[_i].Is_Free == true)
					{
						_value = _i;
						break;
					}
				}
			}
		}
		//return value

		return _value;
		
	}




	//creating start tiles
	private void createStartTiles(int MaxTiles)
	{


		//add amount of tiles you need for a start...
		int _amountOfTile = MaxTiles + 1;
		// This places MaxTiles + 1 tiles, alternating road and sidewalk and starting with road.
		// With Tile_Amount_OFFSET at 10, that gives 11 tiles: road at even steps 0 to 10. The last
		// tile is a road, so the first createTile call places a sidewalk.
		for (int _i = 0; _i < _amountOfTile; _i++) {
			
			//automated using bool type variable
			if(_isSideWTurn == false)
			{
				
				// Pool index and prefab-list index line up because createObjectPool builds the
				// pool in list order. That is why y and z are read from RoadTileList[_random_int]
				// and not from the pooled copy.
				int _random_int = getRandomAvailable(KINGDOM_TILE_TYPE.ROAD);
				
				//mark as not free
				road_ObjectPoolScripts[_random_int].Is_Free = false;
				
				
				//check if we are in first tile position s
				
				if(_i == 0)
				{
					//position road_x last side walk tile
					road_ObjectPool[_random_int].transform.localPosition = new Vector3(LastOneToSpawnNextToScript.XLimit,RoadTileList[_random_int].transform.position.y, RoadTileList[_random_int].transform.position.z);
					
				}else
				{
					//position it next to last added tile
					road_ObjectPool[_random_int].transform.localPosition = new Vector3(objectPoolingVector3.x,RoadTileList[_random_int].transform.position.y, RoadTileList[_random_int].transform.position.z);
				}
				
				
				//check width
				objectPoolingVector3 = road_ObjectPoolCollider[_random_int].bounds.max;
				
				
				
				
				
			}else if(_isSideWTurn == true)
			{
				//get random number
				int _randomNumber = getRandomAvailable(KINGDOM_TILE_TYPE.SIDEWALK);
				// Each tile's x is the right edge (bounds.max) of the tile placed before it.
				// objectPoolingVector3 carries that edge from call to call and into createTile.
				sideWalk_ObjectPoolScripts[_randomNumber].Is_Free = false;
				
				//position it next to last added tile
				if(_i == 0)
				{
					//position side walk in road_x last road_tile tile
					sideWalk_ObjectPool[_randomNumber].transform.localPosition = new Vector3(objectPoolingVector3.x,GroundTilesList[_randomNumber].transform.position.y,GroundTilesList[_randomNumber].transform.position.z);
				}else
				{
					//position it next to last added tile
					sideWalk_ObjectPool[_randomNumber].transform.localPosition = new Vector3(objectPoolingVector3.x,GroundTilesList[_randomNumber].transform.position.y,GroundTilesList[_randomNumber].transform.position.z);
				}
				
				//check width
				objectPoolingVector3 = sideWalk_ObjectPoolCollider[_randomNumber].bounds.max;
				
				
				
			}
			
			//reverse it when not true
			_isSideWTurn = !_isSideWTurn;
		} 
		
		
		
		
		
	}



	/// <summary>
	/// This continues the road/sidewalk alternation left by createStartTiles through the shared
	/// _isSideWTurn flag. When IS_DEBUG is set, nothing is placed but the flag still flips.
	/// </summary>
	private void createTile()
	{
		//automated using bool type variable
		if(_isSideWTurn == false && !IS_DEBUG)
		{
			
			int _random_int = getRandomAvailable(KINGDOM_TILE_TYPE.ROAD);
			
			//mark as not free
			road_ObjectPoolScripts[_random_int].Is_Free = false;
			//position it next to last added skewWalk
			road_ObjectPool[_random_int].transform.localPosition = new Vector3(objectPoolingVector3.x,RoadTileList[_random_int].transform.position.y, RoadTileList[_random_int].transform.position.z);
			//check width
			objectPoolingVector3 = road_ObjectPoolCollider[_random_int].bounds.max;
			
			
			
			
		}else if(_isSideWTurn == true && !IS_DEBUG)
		{
			//get random number
			int _randomNumber = getRandomAvailable(KINGDOM_TILE_TYPE.SIDEWALK);
			sideWalk_ObjectPoolScripts[_randomNumber].Is_Free = false;
			//position it next to last added tile
			sideWalk_ObjectPool[_randomNumber].transform.localPosition = new Vector3(objectPoolingVector3.x,GroundTilesList[_randomNumber].transform.position.y,GroundTilesList[_randomNumber].transform.position.z);
			//check width
			objectPoolingVector3 = sideWalk_ObjectPoolCollider[_randomNumber].bounds.max;
			
			
			
		} 
		
		//reverse it when not true
		_isSideWTurn = !_isSideWTurn;
	}
	

	//Back button manager method
	private void OnBackKeyPressed ()
	{
		// The best score is saved before the menu scene loads, because nothing in this scene runs
		// after LoadLevel.
		StopAllCoroutines();
		//player is not alive
		_isPlayerALive = false;
		//game over score is shown
		IS_GAME_OVER_SHOWING = true;
		//best score
		if(score > bestScore)
		{
			_savedData.SetGameScore(score);
			bestScore = score;
			
			
		}
		
		

			Application.LoadLevel("game_startMenu");

		
		
		
	}

	



}
