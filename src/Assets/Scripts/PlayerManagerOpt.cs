/*
 * Drives the player in a crossing game: it spawns a character prefab from Resources, turns touch
 * swipes into one-cell hops animated with HOTween, and uses raycasts to land on trunks, stop at
 * obstacles or fall into water. Start subscribes to CrossingEvents and runs three setup steps one
 * frame apart, with later steps relying on fields set by earlier ones. Update reads touches only
 * while alive and allowed to move. On a touch end, a direction is resolved and Turn_JumpCharacter
 * raycasts ahead and tweens position, rotation and a jump, and the jump's completion runs the
 * downward check and progress counting. The flags grounded and CharacterIsDiabled and the field
 * LandingTransform are shared by all these steps, and each death handler clears the alive flag,
 * kills every named tween and stops coroutines.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PlayerManagerOpt : MonoBehaviour {

	[Header("Debug")]
	public bool IS_Debug;
	/// <summary>
	/// Set in setUpInitialValues from screen width. A swipe must exceed it on its dominant axis,
	/// otherwise it counts as a tap.
	/// </summary>
	float minSwipeDist;
	/// <summary>
	/// Rounded absolute pixel distances and the signs of the last touch, written by
	/// CalculateTouchDirection.
	/// </summary>
	float _currentSwipeDistHorTouch;   // protected
	float _currentSwipeDistVerTouch;   // protected
	float _ySwipValue;
	float _xSwipValue;

	[Header("Player Prefab")]
	public GameObject playerPrefab;
	Animator _playerAnimator;
	//-----------------
	Vector3 startMarker;
	Vector3 endMarker;
	float startTime;
	float deltaTime;
	bool _changedDirection;
	/// <summary>
	/// True while a hop onto a trunk or river side is in flight, and after death.
	/// Turn_JumpCharacter starts its own tweens only when this is false.
	/// </summary>
	[HideInInspector]
	public bool CharacterIsDiabled;
	//-----------------
	bool _isRotating;
	bool _gotRotation;
	Vector3 _angleStartMarkerV;
	/// <summary>
	/// Target euler angles for the prefab's rotation tween. They are set per direction in
	/// Turn_JumpCharacter and reused by animatePlayerTo.
	/// </summary>
	Vector3 _angleEndMarkerV;
	//-----------------
	Vector3 maxJumpHeightVector3;
	Vector3 groundPosVector3;
	//-----------------
	float ClickRate;
	/// <summary>
	/// Time of the previous GetClickRate call, used to measure the interval between taps.
	/// </summary>
	float LastClick;

	Transform _transformMain;
	Transform _transformPrefab;
	PlayerPrefabDataHolder _playerFabDataScript;
	Transform _transformPrefabChild;
	
	/// <summary>
	/// Ray origins are raised above the player (8, 10 and 200 units) so the casts start clear of
	/// the ground it stands on.
	/// </summary>
	Vector3 ray_OffSet;
	Vector3 ray_BottomOffSet;
	
	RaycastHit raycastHitInfoFront = new RaycastHit();
	RaycastHit raycastHitInfoBottom = new RaycastHit();	

	Ray rayFront;
	Ray rayBottom;
	
	Vector3 _rayEndPoint;
	/// <summary>
	/// Set by checkBlockAhead when the front ray hits something other than a trunk or river side.
	/// It blocks the step.
	/// </summary>
	bool obstacleAhead;
	/// <summary>
	/// Guard so checkBlockBottom casts once per landing. Jump completions reset it to false just
	/// before calling it.
	/// </summary>
	bool bottomChecked;

	/// <summary>
	/// True between hops. Turn_JumpCharacter only acts when it is set.
	/// </summary>
	bool grounded = true;
	bool landingFound;
	/// <summary>
	/// Parent of the trunk collider being ridden. The player is parented to it so the trunk carries
	/// the player.
	/// </summary>
	Transform LandingTransform;
	
	Vector3 ray_OffSetTop;

	GameObject CurrentCharacter;
	GameDataManager _dataManager;
	string currentCharPath;
	List<Action> _listOfActions;

	[Header("Touch Setting")]	
	public int minSwipeDist_Devider = 19;
	Vector2 startPosTouch = Vector2.zero;	
	TOUCH_DIR curSwipDirection = TOUCH_DIR.NONE;
	TOUCH_DIR curCharacterRotation = TOUCH_DIR.DOWN;
	
	/// <summary>
	/// Largest offset from startMarker that has already fired a one-step-ahead event.
	/// </summary>
	Vector3 DistanceForwardCovered = Vector3.zero;
	Vector3 curDisDeltaX = Vector3.zero;
	
	// alive or dead
	[HideInInspector] public bool IS_PLAYER_ALIVE = true;   // protected
	float maxJumpHeight = 30f;
	bool IsGameStarted;
	
	PropSpeed _PlayerSpeedE = PropSpeed.Normal;
	/// <summary>
	/// Gates touch input. It is set by the game-start event, or immediately in debug mode.
	/// </summary>
	bool _canMove;
	int checking;
	
	[Header("Water Particles")]
	public ParticleSystem _waterSplash;
	//------------------------------------
	//------------------------------------	
	public static bool LoadLottoCharacter = false;
	//------------------------------------
	//------------------------------------
	void Start () 
	{
		// The same six handlers are removed in OnDisable.
		CrossingEvents.OnPlayerFeelSharpSpike += CrossingEvents_OnPlayerFeelSharpSpike;
		
		CrossingEvents.OnPlayerGotHit_Front += CrossingEvents_OnPlayerGotHit_Front;
		
		CrossingEvents.OnPlayerGotHit_Side 	+= CrossingEvents_OnPlayerGotHit_Side;
		
		CrossingEvents.OnPlayerOffScreen 	+= CrossingEvents_OnPlayerOffScreen;
		
		CrossingEvents.OnSummonSkyCreature	+= CrossingEvents_OnPlayerCreatureCall;
		
		CrossingEvents.OnStart_KingdomCrossingGame += CrossingEvents_OnStart_KingdomCrossingGame;
		
		// The order matters: spawnPlayer needs _dataManager from setUpInitialValues, and
		// initPlayerPrefab needs _transformPrefabChild from spawnPlayer.
		_listOfActions 	= new List<Action>{setUpInitialValues, spawnPlayer, initPlayerPrefab};
		
		// StopAllCoroutines in the death handlers also ends this if it is still running.
		StartCoroutine("CreateCharacter");

		// ========================== //
		
		if (IS_Debug)
		{
			_canMove = true;
		}		
	}

	void CrossingEvents_OnStart_KingdomCrossingGame()
	{
		if (IS_Debug == false)
		{
			_canMove = true;
		}
	}
	
	void setUpInitialValues()
	{
		// Kept false until initPlayerPrefab, so Update ignores touches and the death handlers do
		// nothing while the character is being built.
		IS_PLAYER_ALIVE 		= false;
		_dataManager			= new GameDataManager();
		
		_transformMain			= transform;
		ray_OffSet 				= Vector3.up * 8;
		ray_BottomOffSet 		= Vector3.up * 10;
		ray_OffSetTop 			= Vector3.up * 200;
		// Both operands are int, so this is integer division (1080 / 19 = 56); the rounding on the
		// next line leaves a whole number unchanged.
		minSwipeDist 			= Screen.width / minSwipeDist_Devider;
		minSwipeDist 			= Mathf.RoundToInt(minSwipeDist);
		LastClick 				= Time.time;
	}
	
	IEnumerator CreateCharacter()
	{	
		int _n = 0, _maxNum = _listOfActions.Count;
		
		while (_n < _maxNum)
		{			
			// Each step runs, then the loop waits for the end of the frame, so the three steps
			// span three frames.
			_listOfActions[_n]();
			
			_n ++;
			// Wait a while before calling next function.
			yield return new WaitForEndOfFrame();
		}
	}
	
	void spawnPlayer()
	{
		if (LoadLottoCharacter)
		{
			currentCharPath = _dataManager.GetLottoChar();
		}
		else
		{			
			currentCharPath 		= _dataManager.GetSelectCurrentCharacter();			
		}

		// The loaded prefab is created at this object's position and parented to it, so hops of
		// this transform move the character.
		playerPrefab 				= Instantiate(Resources.Load("GameHeros" + currentCharPath),
		                                          transform.position, Quaternion.identity) as GameObject;
		
		playerPrefab.transform.parent 	= gameObject.transform;
		_transformPrefab 				= playerPrefab.transform;
		
		// The data holder supplies the mesh transform that the jump tween animates.
		_playerFabDataScript 			= playerPrefab.GetComponentInChildren<PlayerPrefabDataHolder>();
		_transformPrefabChild 			= _playerFabDataScript.RawMeshTransform;
		
		// Keeps x and z and turns the prefab to 180 degrees around y.
		_transformPrefab.rotation = Quaternion.Euler(new Vector3(
			_transformPrefab.eulerAngles.x, 180, _transformPrefab.eulerAngles.z));		
	}

	void OnDisable () 
	{
		CrossingEvents.OnPlayerFeelSharpSpike -= CrossingEvents_OnPlayerFeelSharpSpike;
		
		CrossingEvents.OnPlayerGotHit_Front -= CrossingEvents_OnPlayerGotHit_Front;
		
		CrossingEvents.OnPlayerGotHit_Side -= CrossingEvents_OnPlayerGotHit_Side;
		
		CrossingEvents.OnPlayerOffScreen -= CrossingEvents_OnPlayerOffScreen;
		
		CrossingEvents.OnSummonSkyCreature -= CrossingEvents_OnPlayerCreatureCall;
		
		CrossingEvents.OnStart_KingdomCrossingGame -= CrossingEvents_OnStart_KingdomCrossingGame;
	}
	
	void initPlayerPrefab()
	{
		// Origin for measuring forward progress in checkPlayerMoveForward.
		startMarker     	= transform.position;
		groundPosVector3    = _transformPrefabChild.localPosition;
		// Computed once, as the mesh's ground local position offset along its forward axis by
		// maxJumpHeight (30).
		maxJumpHeightVector3= _transformPrefabChild.localPosition + _transformPrefabChild.transform.forward * maxJumpHeight;
		
		IS_PLAYER_ALIVE		= true;
		// The idle bounce loops until startCharacterGame or a death handler kills it by id.
		playerBouncey();
	}
	
	void Update () 
	{
		if (IS_PLAYER_ALIVE)
		{
			if (_canMove)
			{
				touchUpdate();
			}
		}
	}
	
	void CrossingEvents_OnPlayerGotHit_Side()
	{
		CrossingEvents_OnPlayerGotHit(true);
	}
	
	void CrossingEvents_OnPlayerGotHit_Front()
	{
		CrossingEvents_OnPlayerGotHit(false);
	}
	
	/// <summary>
	/// Only the first hit while alive has any effect. The prefab is recentred and almost instantly
	/// (0.01 s) squashed: thin on x for a side hit, flat on y for a front hit.
	/// </summary>
	void CrossingEvents_OnPlayerGotHit(bool side)
	{		
		if (IS_PLAYER_ALIVE)
		{
			IS_PLAYER_ALIVE		 	= false;
			CharacterIsDiabled		= true;
			_canMove				= false;
			
			// Every named tween is killed so no pending hop or bounce keeps moving the body after
			// death.
			HOTween.Kill("playerTweenAnti");
			HOTween.Kill("player_rotateTween");
			HOTween.Kill("player_moveTween");
			HOTween.Kill("player_jump_Tween");
			HOTween.Kill("startGameCharacterBounce");
			
			StopAllCoroutines();
			
			_transformPrefab.localPosition = Vector3.zero;
			
			if(side)
			{
				HOTween.To(_transformPrefab.transform, 0.01f, 
				           new TweenParms().Prop("localScale", new Vector3(0.1f, 0.9f, 1f))
				           .Id("playerTweenAnti").Ease(EaseType.EaseInOutBounce));
			}
			else if (side == false)
			{
				HOTween.To(_transformPrefab.transform, 0.01f, 
				           new TweenParms().Prop("localScale", new Vector3(1.4f, 0.1f, 1.4f))
				           .Id("playerTweenAnti").Ease(EaseType.EaseInOutBounce));
			}
		}
	}
	
	/// <summary>
	/// Deactivating the object triggers OnDisable, which unsubscribes from all events.
	/// </summary>
	void CrossingEvents_OnPlayerOffScreen() 
	{
		if (IS_PLAYER_ALIVE)
		{
			IS_PLAYER_ALIVE		 	= false;
			CharacterIsDiabled		= true;
			_canMove				= false;
		
			HOTween.Kill("playerTweenAnti");
			HOTween.Kill("player_rotateTween");
			HOTween.Kill("player_moveTween");
			HOTween.Kill("player_jump_Tween");
			HOTween.Kill("startGameCharacterBounce");
			
			StopAllCoroutines();
			
			// set parent null and disable
			gameObject.transform.parent = null;
			gameObject.SetActive(false);
		
		}
	}

	/// <summary>
	/// Detaches from any trunk so a moving parent no longer carries the body. The object stays
	/// active.
	/// </summary>
	void CrossingEvents_OnPlayerCreatureCall()
	{
		if (IS_PLAYER_ALIVE)
		{		
			IS_PLAYER_ALIVE		 	= false;
			CharacterIsDiabled		= true;
			_canMove				= false;
			
			HOTween.Kill("playerTweenAnti");
			HOTween.Kill("player_rotateTween");
			HOTween.Kill("player_moveTween");
			HOTween.Kill("player_jump_Tween");
			HOTween.Kill("startGameCharacterBounce");
			
			StopAllCoroutines();
		
			// set parent null
			gameObject.transform.parent = null;
		}
	}
	
	/// <summary>
	/// Does not clear _canMove, but Update already stops reading input once IS_PLAYER_ALIVE is
	/// false.
	/// </summary>
	void CrossingEvents_OnPlayerFeelSharpSpike()
	{
		if (IS_PLAYER_ALIVE)
		{
			IS_PLAYER_ALIVE			= false;
			CharacterIsDiabled 		= true;
			StopAllCoroutines();
		
			// set parent null
			transform.parent = null;
			
			HOTween.Kill("playerTweenAnti");
			HOTween.Kill("player_rotateTween");
			HOTween.Kill("player_moveTween");
			HOTween.Kill("player_jump_Tween");
			HOTween.Kill("startGameCharacterBounce");
			
			// fix player local position to fit top of spike
			_transformPrefabChild.localPosition = 
				new Vector3(_transformPrefabChild.localPosition.x,
				            0, _transformPrefabChild.localPosition.z);
			
			// player wellcome screen destination//
			Vector3 _position = 
				Camera.main.ViewportToWorldPoint(
					new Vector3(1.3f, 0.23f, Camera.main.nearClipPlane));
			
			// The viewport point (1.3, 0.23) lies right of the screen; the target is then pushed
			// 400 units further along z.
			_position = new Vector3(_position.x, _position.y, _position.z + 400);
			
			// player wellcome rotaion
			Vector3 lookDirection = Camera.main.transform.position - transform.position;
			// Computed before the flight, from the current positions.
			Quaternion rotOnJump =  Quaternion.LookRotation(lookDirection);
			
			// The prefab turns to -90 degrees on y while the whole body flies off.
			HOTween.To(_transformPrefab, 0.05f, 
				new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0f, -90, 0f)))
				.Id("playerTweenAnti").Loops(1, LoopType.Yoyo).Ease(EaseType.Linear));
			
			// (Fly and spin)
			HOTween.To(transform, 0.3f, 
				new TweenParms().Prop("position", _position)
				           .Prop("rotation", rotOnJump)
				           .Id("playerTweenAnti")
				           .OnComplete( () => {
						
						// Each stage starts from the previous stage's OnComplete: fly and turn
						// (0.3 s), stretch flat (0.3 s), then sink.
						HOTween.To(transform, 0.3f, 
						   new TweenParms()
						   .Prop("localScale", new Vector3(9.2f, 7f, 0.2f))
						   .Id("playerTweenAnti")
						   .OnComplete( () => {
								
							// The position and up vector are read when this callback runs, so the
							// sink starts where the stretch ended and drops 100 units over 5.5 s.
							HOTween.To(transform, 5.5f, 
							new TweenParms().Prop("position", transform.position - transform.up * 100)
							    	.Id("playerTweenAnti"));
						
							}));
				}));
		}
	}
	
	void enableChar()
	{
		CharacterIsDiabled = false;
	}

	/// <summary>
	/// Fires the event only when the rounded x offset passes the best so far. Example: from x 0, a
	/// hop to 32 fires; a step back to 0 does not; 32 again does not (32 &gt; 32 is false); 64
	/// fires.
	/// </summary>
	void checkPlayerMoveForward()
	{
		curDisDeltaX 			= _transformMain.position - startMarker;

		if (Math.Round(curDisDeltaX.x) > Math.Round(DistanceForwardCovered.x))
		{
			CrossingEvents.OnOneStepAheadFunc();
			DistanceForwardCovered 	= _transformMain.position - startMarker;
		}
	}

	/// <summary>
	/// Used by checkBlockAhead to hop onto a trunk or river side. Any squash and hop tweens still
	/// running are first completed at their end values, so the new tweens start from rest.
	/// </summary>
	void animatePlayerTo(Vector3 newPosition)
	{
		if (HOTween.IsTweening("playerTweenAnti"))
		{
			HOTween.Complete("playerTweenAnti");
		}
		resetScale_Anim();
		// Set just before the test, so the branch below always runs.
		grounded = true;
		
		_transformPrefab.transform.localScale = new Vector3(1, 1, 1);
		
		if (grounded)
		{
			grounded = false;
			
			// For a trunk, the target is the collider's local position, which is in the trunk's
			// space because checkBlockAhead has just parented the player to it.
			HOTween.To(_transformMain, 0.17f, 
			           new TweenParms().Prop("localPosition", newPosition)
			           .Id ("player_moveTween")
			           .Loops(1, LoopType.Yoyo)
			           .Ease(EaseType.Linear));
			
			HOTween.To(_transformPrefab, 0.24f, 
			           new TweenParms().Prop("localRotation", Quaternion.Euler(_angleEndMarkerV))
			           .Id("player_rotateTween")
			           .Loops(1, LoopType.Yoyo)
			           .Ease(EaseType.Linear));
			
			// Two yoyo loops of 0.125 s go up to the peak and back down, so the mesh ends on the
			// ground after 0.25 s.
			HOTween.To(_transformPrefabChild, 0.125f, 
				new TweenParms().Prop("localPosition", maxJumpHeightVector3)
			           .Id("player_jump_Tween")
			           .Loops(2, LoopType.Yoyo)
			           .Ease(EaseType.Linear)
			           .OnComplete( () => {
				
				grounded = true;
				
				if (LandingTransform != null)
				{
					// With DontRequireReceiver, a trunk without a WoodTrunkBounc handler raises no
					// error.
					LandingTransform.gameObject.SendMessage("WoodTrunkBounc", SendMessageOptions.DontRequireReceiver);
				}
				
				bottomChecked = false;
				checkBlockBottom();
				
				// Clears the disable flag that checkBlockAhead set before this hop.
				CharacterIsDiabled = false;
				
				checkPlayerMoveForward();
			}));
		}
	}
	
	/// <summary>
	/// Spawns a splash at the current position, marks the player dead, and sinks it 100 units in a
	/// coroutine.
	/// </summary>
	void fallInWater(Vector3 splashPoint)
	{
		CrossingEvents.OnWaterSplash_AudioFunc();
		
		ParticleSystem _obj = Instantiate(_waterSplash, 
			gameObject.transform.position, Quaternion.identity) as ParticleSystem;
		
		_obj.Play();
		
		IS_PLAYER_ALIVE 		= false;
		CharacterIsDiabled		= true;
		CrossingEvents.OnPlayerFallingDownToDeathFunc();
		
		StartCoroutine(playerGoDown(gameObject.transform.position - transform.up * 100));
	}
	
	/// <summary>
	/// At 300 units per second, a 100-unit drop takes about a third of a second. MoveTowards lands
	/// exactly on the target, so the loop ends.
	/// </summary>
	IEnumerator playerGoDown(Vector3 endPoint)
	{
		float sqrRemainingDis = (transform.position - endPoint).sqrMagnitude;
		
		while(sqrRemainingDis > float.Epsilon)
		{
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
			                                                endPoint, 300 * Time.deltaTime);
			sqrRemainingDis = (transform.position - endPoint).sqrMagnitude;
			yield return null;
		}
	}

	#region ================ HELPERS ================ 	
	
	void reEnableCharacter()
	{
		CharacterIsDiabled = false;
	}
	
	
	//===============================================//
	
	void checkBlockAhead(Vector3 directionToRay){
		
		// The ray is 37 units long, against the ground_props layer only. That is a little more
		// than the 32-unit step, so it reaches the next cell.
		rayFront = new Ray (gameObject.transform.position + ray_OffSet, directionToRay);
		
		if (Physics.Raycast(rayFront, out raycastHitInfoFront, 
		                    37, 1 << LayerMask.NameToLayer("ground_props"))){

			if (raycastHitInfoFront.collider.gameObject.tag == "tree_trunk")
			{
				// Riding the same trunk again changes nothing here, so Turn_JumpCharacter makes a
				// normal step along it.
				if (LandingTransform != raycastHitInfoFront.collider.gameObject.transform.parent)
				{
					// Disabling makes Turn_JumpCharacter skip its own tweens; animatePlayerTo
					// moves instead and re-enables in its completion.
					CharacterIsDiabled		= true;
					LandingTransform 		= raycastHitInfoFront.collider.gameObject.transform.parent;
					gameObject.transform.parent = LandingTransform;
					
					animatePlayerTo (raycastHitInfoFront.collider.gameObject.transform.localPosition);
				}
			}
			else if (raycastHitInfoFront.collider.gameObject.tag == "river_side")
			{
				// Leaving a trunk for the bank: the player is detached first, and then hops to the
				// bank collider's world position.
				CharacterIsDiabled = true;
				
				if (LandingTransform != null)
				{
					gameObject.transform.parent = null;
					LandingTransform 			= null;
				}
				animatePlayerTo(raycastHitInfoFront.collider.gameObject.transform.position);				
			}
			else 
			{
				// Any other ground_props hit counts as an obstacle and cancels the step.
				obstacleAhead = true;
			}
		}
		else {
			
			obstacleAhead = false;
		}		
	}
	
	/// <summary>
	/// Casts 62 units down from 10 units above. Water kills, a trunk snaps the player onto it, and
	/// ground that is not the ridden trunk, or no hit at all, detaches the player.
	/// </summary>
	void checkBlockBottom(){
		
		if (bottomChecked == false)
		{
			bottomChecked   = true;
			landingFound 	= false;			
			rayBottom 	    = new Ray (gameObject.transform.position + ray_BottomOffSet, -Vector3.up);
		
			if (Physics.Raycast(rayBottom, out raycastHitInfoBottom, 
			                62, 1 << LayerMask.NameToLayer("ground_props")))
		 	{			
				if (raycastHitInfoBottom.collider.gameObject.CompareTag ("water"))
				{
					gameObject.transform.parent = null;
					CharacterIsDiabled 			= true;
					fallInWater(_rayEndPoint);
				}
				else if (raycastHitInfoBottom.collider.gameObject.CompareTag ("tree_trunk"))
				{
					landingFound = true;
					// Raycast from upside to down to find moving obstacles on collider
					rayFront = new Ray (transform.position + ray_OffSetTop, Vector3.down);
							
					// This second cast starts 200 units up and runs 400 units down to find the
					// trunk's collider. The player is then parented to that collider's parent and
					// placed at its local position.
					if (Physics.Raycast(rayFront, out raycastHitInfoFront, 
				                        400, 1 << LayerMask.NameToLayer("ground_props")))
							
						{
							 CharacterIsDiabled = true;	
							 _transformPrefab.transform.localScale  = new Vector3(1, 1, 1);
							 
							 LandingTransform 	 	= raycastHitInfoFront.collider.gameObject.transform.parent;
							 gameObject.transform.parent = LandingTransform;
							 gameObject.transform.localPosition = 
								raycastHitInfoFront.collider.gameObject.transform.localPosition;
						
							 CharacterIsDiabled = false;
						}				
				}
				// Skipped after a trunk landing; otherwise the player detaches if the hit collider
				// is not under the trunk being ridden.
				if (LandingTransform != null && landingFound == false)
				{
					if (raycastHitInfoBottom.collider.gameObject.transform.parent != LandingTransform)
					{					
						gameObject.transform.parent = null;
						LandingTransform 			= null;
					}
				}
			}
			else if (LandingTransform != null) // raycastHitInfoBottom.collider.gameObject is NULL
			{				
				gameObject.transform.parent = null;
				LandingTransform 			= null;
			}				
		}
	}
	
	//===============================================//
	
	void playerBouncey()
	{
		// Loops of -1 repeat until the tween is killed by its id.
		HOTween.To(_transformPrefab, 0.45f, 
		           new TweenParms().Prop("localScale", new Vector3(1.1f, 0.83f, 1.1f))
		           .Loops(-1, LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutBounce)
		           .Id("startGameCharacterBounce"));		
	}	
	
	/// <summary>
	/// Completing the tweens puts the body straight at their end values instead of leaving it
	/// mid-hop.
	/// </summary>
	void resetScale_Anim()
	{
		if (HOTween.IsTweening("player_moveTween"))
		{
			HOTween.Complete("player_moveTween");
		}
		if (HOTween.IsTweening("player_rotateTween"))
		{
			HOTween.Complete("player_rotateTween");
		}
		if (HOTween.IsTweening("player_jump_Tween"))
		{
			HOTween.Complete("player_jump_Tween");
		}
	}

	/// <summary>
	/// Every direction branch moves 32 units. Up and tap face 270 degrees, Down faces 90, Left 180
	/// and Right 0. The front raycast runs before the tweens because it may start its own hop or
	/// set obstacleAhead.
	/// </summary>
	void Turn_JumpCharacter()
	{
		if (CharacterIsDiabled == false)
		{
			if (HOTween.IsTweening("playerTweenAnti"))
			    HOTween.Complete("playerTweenAnti");
			
			_transformPrefab.transform.localScale = new Vector3(1, 1, 1);
		}
		
		// Input that arrives mid-hop is ignored here, apart from the scale reset above.
		if (grounded)
		{			
			_angleEndMarkerV	= _transformPrefab.eulerAngles;
			obstacleAhead		= false;
			
			if (curSwipDirection == TOUCH_DIR.Up)
			{
				_angleEndMarkerV	= new Vector3(_angleStartMarkerV.x, 270, _angleStartMarkerV.z);
				endMarker			= gameObject.transform.localPosition + gameObject.transform.forward * 32;
				
				checkBlockAhead(gameObject.transform.forward);
			}
			else if (curSwipDirection == TOUCH_DIR.DOWN)
			{
				_angleEndMarkerV	= new Vector3(_angleStartMarkerV.x, 90, _angleStartMarkerV.z);
				endMarker			= gameObject.transform.localPosition - gameObject.transform.forward * 32;
				
				checkBlockAhead(-gameObject.transform.forward);
			}
			else if (curSwipDirection == TOUCH_DIR.LEFT)
			{
				_angleEndMarkerV	= new Vector3(_angleStartMarkerV.x, 180, _angleStartMarkerV.z);
				endMarker			= gameObject.transform.localPosition - gameObject.transform.right * 32;
				
				checkBlockAhead(-gameObject.transform.right);
			}
			else if (curSwipDirection == TOUCH_DIR.RIGHT)
			{
				_angleEndMarkerV    = new Vector3(_angleStartMarkerV.x, 0, _angleStartMarkerV.z);
				endMarker			= gameObject.transform.localPosition + gameObject.transform.right * 32;
				
				checkBlockAhead(gameObject.transform.right);
			}
			else // tap directional control
			{
				_angleEndMarkerV	= new Vector3(_angleStartMarkerV.x, 270, _angleStartMarkerV.z);
				endMarker			= gameObject.transform.localPosition + gameObject.transform.forward * 32;
				checkBlockAhead(gameObject.transform.forward);
				curSwipDirection 	= TOUCH_DIR.Up;
				curCharacterRotation= curSwipDirection;
			}
			
			PWR_Manager.On_PlayerMovment_Func(curSwipDirection);
			
			if (curSwipDirection != TOUCH_DIR.NONE)
			{
				curCharacterRotation = curSwipDirection;
			}
			
			if (obstacleAhead == false)
			{
				if (CharacterIsDiabled == false)
				{
					CrossingEvents.On_CharacterWalkingAudioFunc(true, 0.4f, 0);
					
					grounded = false;
					// The move takes 0.17 s, the turn 0.24 s and the jump 0.25 s. grounded returns
					// only when the jump ends, after the move is done.
					HOTween.To(_transformMain, 0.17f, 
					           new TweenParms().Prop("localPosition", endMarker)
					           .Id("player_moveTween")
					           .Loops(1, LoopType.Yoyo)
					           .Ease(EaseType.Linear));
					
					HOTween.To(_transformPrefab, 0.24f, 
					           new TweenParms().Prop("localRotation", Quaternion.Euler(_angleEndMarkerV))
					           .Id("player_rotateTween")
					           .Loops(1, LoopType.Yoyo)
					           .Ease(EaseType.Linear));
					
					HOTween.To(_transformPrefabChild, 0.125f, 
					           new TweenParms().Prop("localPosition", maxJumpHeightVector3)
					           .Id("player_jump_Tween")
					           .Loops(2, LoopType.Yoyo)
					           .Ease(EaseType.Linear)
					           .OnComplete(()=>
				    {
						
						grounded = true;
						// Reset so the downward check runs for this landing.
						bottomChecked = false;
						
						checkPlayerMoveForward();
						checkBlockBottom();
					}));
				}
			}
		}	
	}
	
	
	/// <summary>
	/// Runs on touch-down. Running hops are finished, then the body squashes; the next
	/// Turn_JumpCharacter completes the squash and restores the scale.
	/// </summary>
	void anticipatePlayer()
	{
		resetScale_Anim();
				
		if (grounded && CharacterIsDiabled == false)
		{
			HOTween.To(_transformPrefab.transform, 0.15f, 
			           new TweenParms().Prop("localScale", new Vector3(1.1f, 0.78f, 1.2f))
			           .Id("playerTweenAnti").Ease(EaseType.EaseInOutBounce));
		}
	}
	
	/// <summary>
	/// An interval under 0.22 s marks Fast. Example: calls at 1.00 and 1.15 give 0.15, so Fast.
	/// </summary>
	void GetClickRate()
	{
		_PlayerSpeedE	= PropSpeed.Normal;
		ClickRate 		= Time.time - LastClick;
		LastClick		= Time.time;
		
		if (ClickRate < 0.22f) 
		{ 
			_PlayerSpeedE = PropSpeed.Fast;
		}
	}
	
	
	
	/// <summary>
	/// The first touch stops the idle bounce, raises the touched event and makes a first hop. The
	/// direction is usually still NONE, so the hop goes Up.
	/// </summary>
	void startCharacterGame()
	{
		if (IsGameStarted == false)
		{
			IsGameStarted 	= true;
			
			HOTween.Kill("startGameCharacterBounce");
			
			CrossingEvents.OnPlayerIsJustBeenTouchedFunc();
			curCharacterRotation = TOUCH_DIR.Up;
			Turn_JumpCharacter();
		}		
	}
	
	/// <summary>
	/// Example with minSwipeDist 56: from (500,300) to (520,420), vertical is 120 and horizontal
	/// 20, so Up. A short move, or equal distances on both axes, counts as a tap.
	/// </summary>
	void CalculateTouchDirection(Vector2 _inputTouch)
	{
		// vertical distance
		_currentSwipeDistVerTouch 	= Mathf.RoundToInt(( new Vector3( 0, _inputTouch.y, 0 ) 
			- new Vector3( 0, startPosTouch.y, 0 ) ).magnitude);
		_ySwipValue					= Mathf.Sign(_inputTouch.y - startPosTouch.y);
		
		// horizontal distance
		_currentSwipeDistHorTouch 	= Mathf.RoundToInt(( new Vector3( _inputTouch.x, 0, 0 ) 
			- new Vector3( startPosTouch.x, 0, 0 ) ).magnitude);
		_xSwipValue					= Mathf.Sign(_inputTouch.x - startPosTouch.x);
		
		// move changed
		if(_currentSwipeDistVerTouch > minSwipeDist && _currentSwipeDistVerTouch > _currentSwipeDistHorTouch)
		{					
			if (_ySwipValue > 0)
			{	
				// Up	
				curSwipDirection = TOUCH_DIR.Up;
			}
			else if(_ySwipValue < 0)
			{
				// Down
				curSwipDirection = TOUCH_DIR.DOWN;
			}
		}
		else if (_currentSwipeDistHorTouch > minSwipeDist && _currentSwipeDistHorTouch > _currentSwipeDistVerTouch)
		{														
			if (_xSwipValue > 0)
			{
				// Right
				curSwipDirection = TOUCH_DIR.RIGHT;
			}
			else if(_xSwipValue < 0)
			{
				// Left
				curSwipDirection = TOUCH_DIR.LEFT;
			}
		}
		else 
		{
			// Tap
			curSwipDirection = TOUCH_DIR.Up;
		}
	}
	
	#endregion
		
	#region ======= ( TOUCHES FUNCTION ) ======= 
	/// <summary>
	/// Every touch in the frame is handled. Began either anticipates a hop or starts the game, and
	/// Ended resolves a direction and hops.
	/// </summary>
	void touchUpdate()
	{
		if (Input.touches.Length>0)
		{
			for( int i = 0; i < Input.touchCount; i++ )
			{
				if( Input.GetTouch(i).phase == TouchPhase.Began )
				{	
					startPosTouch = Input.GetTouch(i).position;
					
					if (IsGameStarted)
					{
						anticipatePlayer();
						startPosTouch = Input.GetTouch(i).position;
					}
					else
					{						 
						 startCharacterGame();
					}
				}
				else if( Input.GetTouch(i).phase == TouchPhase.Ended )
				{
					// calculate touch dir
					CalculateTouchDirection(Input.GetTouch(i).position);
					Turn_JumpCharacter();
					
					// Reset so a stale direction is not reused by the next hop.
					curSwipDirection = TOUCH_DIR.NONE;
				}
				else if( Input.GetTouch(i).phase == TouchPhase.Canceled )
				{
					// if player slid out of the screen
					curSwipDirection = TOUCH_DIR.NONE;
				}
				else if( Input.GetTouch(i).phase == TouchPhase.Stationary )
				{
					
				}
				else if( Input.GetTouch(i).phase == TouchPhase.Moved )
				{
					
				}
			}
		}
	}
	#endregion
	
}
