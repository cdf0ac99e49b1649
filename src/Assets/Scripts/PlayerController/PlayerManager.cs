/*
 * Moves a grid-hopping player character from touch input, turning it toward a swiped direction and
 * hopping it forward with chained HOTween tweens. A touch begin plays a squash "anticipation"
 * tween. A swipe during the touch sets the facing through a rotation tween, and the touch end
 * either hops in that facing or first turns upward. Facing comes from the model's forward vector
 * compared with an object tagged "arrow", and the sensor manager decides whether the faced side is
 * free before any hop starts. Trigger callbacks track river, river bank and tree trunk contact:
 * they parent the player to trunks, and they drop it with a splash when it lands in water without
 * a trunk. CrossingEvents handlers stop input on a hit or when the player goes off screen, and
 * they snap the player to the grid when it leaves a deep valley.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;





public class PlayerManager : TouchManagerLogic {

	public GUISkin _sk;
	public bool Is_Player_Alive;
	
	private GameObject _player;
	private Transform _playerTransform;
	/// <summary>
	/// Written only by CalculateDotProduct, and compared with each swipe direction to decide
	/// whether a turn is needed before hopping.
	/// </summary>
	public TOUCH_DIR _playerFacing;
	private static readonly int GLOBAL_UNIT = 32;
	private Vector3 _playerStartScale;
	/// <summary>
	/// Squash pose for the anticipation tween: x and z grow by 10.5% and y shrinks by 11%, so a
	/// start scale of (1,1,1) gives (1.105, 0.89, 1.105).
	/// </summary>
	private Vector3 _playerAnticipateScale;

	private float _dotProduct_Right;
	private float _dotProduct_Forward;
	private GameObject GlobalArrow;
	private float GlobalArrowDotProduct_Right;
	private float GlobalArrowDotProduct_Forward;
	
	private int _curTextSwipe;
	/// <summary>
	/// Turn tween duration, rewritten by OnTouchEnded and by the river triggers along with the two
	/// jump durations.
	/// </summary>
	private float TweenTimePlayerTurnAnim = 0.02f;
	private bool JustTouched;
	private bool SwipingGesture;
	private Vector3 moveAnimVector;
	private bool CAN_JUMP;
	public Holoville.HOTween.EaseType PlayerTurning_EaseType;
	public Holoville.HOTween.EaseType PlayerJump_EaseType;
	public Holoville.HOTween.EaseType PlayerJumpComingDown_EaseType;
	public Holoville.HOTween.EaseType PlayerAnticipation_EaseType;

	private Vector3 DebugTest;
	/// <summary>
	/// Apex height of a hop, added to the target in the rising tween and subtracted in the falling
	/// one, so the hop ends at its starting height.
	/// </summary>
	public int JumpAmount_VectorUp = 35;
	private float curClickTime;
	private float lastClickTime;
	private float deltaClickTime;
	private float clickRate = 0.2f;
	private bool _fastAnimate;

	/// <summary>
	/// Durations of the rising (jUp) and falling (jDown) halves of a hop; rapid taps shorten them.
	/// </summary>
	private float TW_jump01 = 0.1f;
	private float TW_jump02 = 0.05f;

	/// <summary>
	/// Gate for OnTouchEnded. It is cleared when a hop starts and reopened by resetAnimTouchValues
	/// or by a manual tween's completion, so a touch end during a hop cannot start a second one.
	/// </summary>
	private bool Not_Moving = true;
	/// <summary>
	/// Set when a swipe picked a direction during the current touch; OnTouchEnded uses it to choose
	/// between hopping straight away and turning upward by default.
	/// </summary>
	private bool GOT_DIR;
	/// <summary>
	/// Blocks further swipe handling until resetTurningValue runs at the end of the turn tween.
	/// </summary>
	private bool Character_Is_Turning;
	private int testCount;

	private bool off_screen;
	private bool _isInValley;
	public bool Is_InValley{get{return _isInValley;} set{_isInValley = value;}}
	private float aniticipateTime = 0.2f;

	private string TestingS = "none";
	private Vector2 TestVector2 = Vector2.zero;
	private float limit_drag = 0.85f;

	
	// Use this for initialization
	void Start () { 	spawnPlayer();
		Is_Player_Alive = true;
		// The scale captured here is the pose every reset and touch end returns to.
		_SensorManager = transform.FindChild("SensorsHead").GetComponent<PlayerSensorManager>();
		
		Holoville.HOTween.HOTween.Init(true, true, true);
		_player = GameObject.FindGameObjectWithTag("player_fab");
		_playerTransform = _player.transform;

		_playerStartScale = _player.transform.localScale;
		_playerAnticipateScale = new Vector3(_playerStartScale.x + (0.105f*_playerStartScale.x),
		                                     _playerStartScale.y - (0.11f*_playerStartScale.y),
		                                     _playerStartScale.z + (0.105f*_playerStartScale.z));
		
		GlobalArrow = GameObject.FindGameObjectWithTag("arrow");
		// Needs both GlobalArrow and _playerTransform, so it runs after those lookups.
		CalculateDotProduct();
		CrossingEvents.OnPlayerGotHit += CrossingEvents_OnPlayerGotHit;
		CrossingEvents.OnPlayerOffScreen+= CrossingEvents_OnPlayerOffScreen;
		// Summoning the sky creature ends input through the same handler as going off screen.
		CrossingEvents.OnSummonSkyCreature += CrossingEvents_OnPlayerOffScreen;
		
		//delegating valley events
		CrossingEvents.OnPlayerEnterDeepValley += CrossingEvents_OnPlayerEnterDeepValley;
		CrossingEvents.OnPlayerExitDeepValley += CrossingEvents_OnPlayerExitDeepValley;


	}
	
	GameDataManager _dataManager;
	string currentCharPath;
	GameObject CurrentCharacter;
	
	void spawnPlayer(){
		_dataManager = new GameDataManager();
		currentCharPath = _dataManager.GetSelectCurrentCharacter();
		
		// The selected character path is appended directly to "GameHeros" to form the Resources
		// path. The instance is parented to this object so it travels with the hop tweens that
		// move this transform.
		CurrentCharacter = Instantiate(Resources.Load("GameHeros"+currentCharPath)
		                               , this.gameObject.transform.position
		                               , Quaternion.identity) as GameObject;
		CurrentCharacter.transform.parent = this.gameObject.transform;
	}
	
	PlayerSensorManager _SensorManager;
	
	
	void OnDisable(){
		// Removes exactly the handlers Start added, so the static events stop calling into this
		// instance once it is disabled.
		CrossingEvents.OnPlayerGotHit -= CrossingEvents_OnPlayerGotHit;
		CrossingEvents.OnPlayerOffScreen-= CrossingEvents_OnPlayerOffScreen;
		CrossingEvents.OnSummonSkyCreature -= CrossingEvents_OnPlayerOffScreen;
		CrossingEvents.OnPlayerEnterDeepValley -= CrossingEvents_OnPlayerEnterDeepValley;
		CrossingEvents.OnPlayerExitDeepValley -= CrossingEvents_OnPlayerExitDeepValley;
	}
	
	void CrossingEvents_OnPlayerOffScreen(){
		// off_screen is set on every call, but the tweens are killed only on the first call while
		// the player is alive.
		off_screen = true;
		if(Is_Player_Alive){
			Is_Player_Alive = false;
			HOTween.Kill("anticipate");
			HOTween.Kill("scale_back");
			HOTween.Kill("rot");
			HOTween.Kill("jDown");
			HOTween.Kill("jUp");
		}
	}
	void CrossingEvents_OnPlayerGotHit(){
		if(Is_Player_Alive){
			Is_Player_Alive = false;
			HOTween.Kill("anticipate");
			HOTween.Kill("scale_back");
			HOTween.Kill("rot");
			HOTween.Kill("jDown");
			HOTween.Kill("jUp");
			// Flattens the model on a hit: x grows by 34%, y drops to 10% of its start value, z
			// grows by 30%, and the height is pinned at 2.
			_playerTransform.localScale = new Vector3(_playerStartScale.x + (0.34f*_playerStartScale.x),
			                                          _playerStartScale.y - (0.9f*_playerStartScale.y),
			                                          _playerStartScale.z + (0.3f*_playerStartScale.z));
			_playerTransform.position = new Vector3(_playerTransform.position.x, 2, _playerTransform.position.z);
		}
	}

	// Update is called once per frame
	void Update () {
		//touch logic 
		if(Is_Player_Alive)
			UpdateTouch();

	   
	}

	void DebugFunc(){
	   DebugTest = Camera.main.WorldToViewportPoint(_playerTransform.position);
	}
	/// <summary>
	/// Runs after a landing or a blocked hop. It restores the scale, re-derives the facing, and
	/// reopens both the hop gate and the one-anticipation-per-touch flag.
	/// </summary>
	void resetAnimTouchValues(){
		_playerTransform.localScale = _playerStartScale;		
		CalculateDotProduct();
		Not_Moving = true;
		JustTouched = false;
	}

	void CalculateDotProduct(){
		//use this because Vector3.rigt or forward and axis always change as we turn the player
		GlobalArrowDotProduct_Right = Mathf.Round(Vector3.Dot(_playerTransform.forward, GlobalArrow.transform.right));
		GlobalArrowDotProduct_Forward = Mathf.Round(Vector3.Dot(_playerTransform.forward, GlobalArrow.transform.forward));
		
		if( GlobalArrowDotProduct_Right == 0 && GlobalArrowDotProduct_Forward == -1){
			_playerFacing = TOUCH_DIR.LEFT;
			moveAnimVector = -this.gameObject.transform.right;
		}
		else if( GlobalArrowDotProduct_Right == 0 && GlobalArrowDotProduct_Forward == 1){
			moveAnimVector = this.gameObject.transform.right;
			_playerFacing = TOUCH_DIR.RIGHT;
		}
		else if( GlobalArrowDotProduct_Right == 1 && GlobalArrowDotProduct_Forward == 0){
			moveAnimVector = -this.gameObject.transform.forward;
			_playerFacing = TOUCH_DIR.DOWN;
		}
		else if( GlobalArrowDotProduct_Right == -1 && GlobalArrowDotProduct_Forward == 0){
			moveAnimVector = this.gameObject.transform.forward;
			_playerFacing = TOUCH_DIR.Up;
		}
	}
	
	
	/// <summary>
	/// One Yoyo loop plays the squash once and holds it until a touch end restores the scale or
	/// completes the tween.
	/// </summary>
	void anticipateAnim(){
		HOTween.To
			(
				_playerTransform, 
				aniticipateTime, 
				new TweenParms()
				.Prop("localScale", _playerAnticipateScale)
				.Loops(1, LoopType.Yoyo)
				.Id("anticipate")
				.Ease(PlayerAnticipation_EaseType)
			);
	}
	
	void Testing(){
	}
	
	void TurnAndMoveCharacter(TOUCH_DIR _swipDir){
		// Completes the anticipation tween first so the scale-back tween starts from the full
		// squash pose.
		HOTween.Complete("anticipate");
		HOTween.To
			(
				_playerTransform
			, 0.03f
			, new TweenParms()
				         .Prop("localScale", _playerStartScale)
				         .Loops(1, LoopType.Yoyo)
				         .Id("scale_back")
				         .Ease(PlayerAnticipation_EaseType)
			);
		switch(_swipDir){
			case TOUCH_DIR.Up:
			break;
		case TOUCH_DIR.LEFT:
				GestureLeft();
			break;
		case TOUCH_DIR.RIGHT:
				GestureRight();
			break;
		case TOUCH_DIR.DOWN:
				GestureDown();
			break;
		case TOUCH_DIR.NONE:
			break;
		}
	}
	
	void resetTurningValue(){
		// Refreshes CAN_JUMP and the facing once the turn finishes; JumpOneUnit recalculates both
		// before it hops anyway.
		CAN_JUMP = _SensorManager.isThisSideFree(_playerFacing);
		Character_Is_Turning = false;
		CalculateDotProduct();
	}
	
	void GestureUp(){
		Vector3 _rot = _playerTransform.transform.localRotation.eulerAngles;
		// Each gesture keeps x and z and sets a fixed yaw: 270 for up, 90 for down, 0 for right
		// and 180 for left.
		_rot = new Vector3(_rot.x, 270, _rot.z);
		HOTween.To
								(
									_playerTransform, TweenTimePlayerTurnAnim
								, new TweenParms().Prop("localRotation", _rot)
									.Id("rot")
									.Loops(1, LoopType.Yoyo)
									.Ease(PlayerTurning_EaseType)
									.OnStepComplete(resetTurningValue)
		)
			;
	}
	
	/// <summary>
	/// Used for a tap without a swipe. When the player is not already facing up, the hop is chained
	/// as the turn's step-complete callback, so it starts only after the rotation ends.
	/// </summary>
	void turnUpwardByDefault(){
		if(_playerFacing != TOUCH_DIR.Up){
			Vector3 _rot = _playerTransform.transform.localRotation.eulerAngles;
			_rot = new Vector3(_rot.x, 270, _rot.z);
			HOTween.To
									(
										_playerTransform, TweenTimePlayerTurnAnim
									, new TweenParms().Prop("localRotation", _rot)
										.Id("rot")
										.Loops(1, LoopType.Yoyo)
										.Ease(PlayerTurning_EaseType)
										.OnStepComplete(JumpOneUnit)
			)
				;
		}else{
			JumpOneUnit();
		}
	}
	void GestureDown(){
		Vector3 _rot = _playerTransform.transform.localRotation.eulerAngles;
		_rot = new Vector3(_rot.x, 90, _rot.z);
		HOTween.To
								(
									_playerTransform, 
									TweenTimePlayerTurnAnim,
									new TweenParms()
										.Prop("localRotation", _rot)
										.Id("rot")
										.Loops(1, LoopType.Yoyo)
										.Ease(PlayerTurning_EaseType)
										.OnStepComplete(resetTurningValue)
								)
			;
	}
	void GestureRight(){
		Vector3 _rot = _playerTransform.transform.localRotation.eulerAngles;
		_rot = new Vector3(_rot.x, 0, _rot.z);
		HOTween.To
								(
									_playerTransform, TweenTimePlayerTurnAnim
		                , new TweenParms()
									         .Prop("localRotation", _rot)
									         .Id("rot")
									         .Loops(1, LoopType.Yoyo)
											 .Ease(PlayerTurning_EaseType)
											 .OnStepComplete(resetTurningValue)
		)
			;
	}
	void GestureLeft(){
		Vector3 _rot = _playerTransform.transform.localRotation.eulerAngles;
		_rot = new Vector3(_rot.x, 180, _rot.z);
		HOTween.To
								(
									_playerTransform, TweenTimePlayerTurnAnim
							  , new TweenParms()
									         .Prop("localRotation", _rot)
									         .Id("rot")
									         .Loops(1, LoopType.Yoyo)
											 .Ease(PlayerTurning_EaseType)
											 .OnStepComplete(resetTurningValue)
		)
			;
	}

//check if there's obstacle

	void JumpOneUnit(){
		// The facing may have just changed through a turn tween, so it is re-derived before the
		// sensor check.
		CalculateDotProduct();
		CAN_JUMP = _SensorManager.isThisSideFree(_playerFacing);
		if(CAN_JUMP){
			//character audio handler
			CrossingEvents.On_CharacterWalkingAudioFunc(true,0.5f,0);
			
			// Completing an unfinished turn makes the rotation final before the position tweens
			// start.
			if(HOTween.IsTweening("rot")){
				HOTween.Complete("rot");
			}
			//bool used to check if player landed from floating character
			IS_PLAYER_LANDED = false;
			IS_OnTrunk = false;
			
			
			// A two-stage hop. jUp moves 23 units along moveAnimVector and rises by
			// JumpAmount_VectorUp. Its completion starts jDown, which moves 9 more and descends by
			// the same amount, giving 32 units forward per hop, the same as GLOBAL_UNIT. Each
			// target is computed when its tween is created, so jDown starts from where jUp ended.
			HOTween.To
				(
					this.gameObject.transform
					, TW_jump01
					, new TweenParms()
						         .Prop("position"
						       , this.gameObject.transform.position 
						        + moveAnimVector*23f
						        + this.gameObject.transform.up*JumpAmount_VectorUp
						       )
						         .Loops(1, LoopType.Yoyo)
						         .Id("jUp")
						         .Ease(PlayerJump_EaseType)
						         .OnComplete(() => 
											{
												HOTween.To
													(
														this.gameObject.transform
													, TW_jump02
													, new TweenParms()
						                              	.Prop("position"
															, this.gameObject.transform.position 
															+ moveAnimVector*9f
															- this.gameObject.transform.up*JumpAmount_VectorUp
															)
								                			.Loops(1, LoopType.Yoyo)
							                    			.Id("jDown")
							                    			.Ease(PlayerJumpComingDown_EaseType)
								                   .OnComplete(() => 
									                   { 
									                   // Landing inside the river arms DoTest, which
									                   // OnTriggerStay uses to schedule TestLanding.
									                   CrossingEvents. OnPlayerLandingFromJumpFunc();
									                   resetAnimTouchValues();
									                   IS_PLAYER_LANDED = true;
									                   if(IsInRiver && IS_PLAYER_LANDED){
										DoTest = true;
									}
								})
													 );
							})
				)
			;
			// The step-ahead event is raised when an upward hop starts, not when it lands.
			if(_playerFacing == TOUCH_DIR.Up){
				CrossingEvents.OnOneStepAheadFunc();
			}
		}else{
			// A blocked side gives no hop; the reset reopens the gate so the next touch end can
			// try again.
			resetAnimTouchValues();
		}
	}

	void OnTouchBegin(Vector2 touchPos){
		//anticipate
		if(!JustTouched){
			JustTouched = true;
			anticipateAnim();
		}
	}
	
	void OnTouchEnded(){
		//resume scale to normal
		_playerTransform.transform.localScale = _playerStartScale;

		curClickTime = Time.time;
		// A touch end less than 0.35 s after the previous one counts as a rapid tap. Taps at 1.00
		// s and 1.20 s give 0.20, which selects the short timings: 0.05/0.02/0.05 on land or
		// 0.1/0.06/0.08 in the river. Slower taps use 0.1/0.07/0.07.
		deltaClickTime = curClickTime - lastClickTime;
         
		lastClickTime = curClickTime;
		
		if (deltaClickTime < 0.35){
			if(!IsInRiver){
			TW_jump01 = 0.05f;
			TW_jump02 = 0.02f;
			TweenTimePlayerTurnAnim = 0.05f;
			
			
			// The else-if chain completes only the first of these tweens that is still running.
			if(HOTween.IsTweening("anticipate")){  HOTween.Complete("anticipate"); }
			else if(HOTween.IsTweening("scale_back")){ HOTween.Complete("scale_back");}
			else if(HOTween.IsTweening("rot")){   HOTween.Complete("rot"); } 	
			}else{
				TW_jump01 = 0.1f;
				TW_jump02 = 0.06f;
				TweenTimePlayerTurnAnim = 0.08f;
				
				if(HOTween.IsTweening("anticipate")){  HOTween.Complete("anticipate"); }
				else if(HOTween.IsTweening("scale_back")){ HOTween.Complete("scale_back");}
				else if(HOTween.IsTweening("rot")){   HOTween.Complete("rot"); } 	
			}
		}else{
			
			TW_jump01 = 0.1f;
			TW_jump02 = 0.07f;
			TweenTimePlayerTurnAnim = 0.07f;
		}
		
		

		//jump
		if(Not_Moving){
			Not_Moving = false;
			CrossingEvents.OnTouchUpFunc(); 
			if(GOT_DIR){
				// After a swipe, the turn is finished at once and the hop goes in the new facing.
				HOTween.Complete("rot");
				GOT_DIR = false;
				JumpOneUnit();
			}else if(!GOT_DIR){
				turnUpwardByDefault();
			}
		}
	}		
	


	void OnTouchMoving(TOUCH_DIR _dir){
	
		// Swipes are ignored while a turn runs. A new direction starts a turn and takes the lock;
		// the current direction only records GOT_DIR.
		if(!Character_Is_Turning){
		switch(_dir){
			case TOUCH_DIR.Up:
				if(_playerFacing != TOUCH_DIR.Up){	
					Character_Is_Turning = true;
					GOT_DIR = true;
					GestureUp();
				}else if(_playerFacing == TOUCH_DIR.Up){
					GOT_DIR = true;
				}
				break;
			case TOUCH_DIR.LEFT:
				if(_playerFacing != TOUCH_DIR.LEFT){
				Character_Is_Turning = true;
				GOT_DIR = true;
				GestureLeft();
				}else{
					GOT_DIR = true;
				}
				break;
			case TOUCH_DIR.RIGHT:
			  if(_playerFacing != TOUCH_DIR.RIGHT){
					Character_Is_Turning = true;
					GOT_DIR = true;
					GestureRight();
			  }else{
					GOT_DIR = true;
				}
				break;
			case TOUCH_DIR.DOWN:
				if(_playerFacing != TOUCH_DIR.DOWN){	
					Character_Is_Turning = true;
					GOT_DIR = true;
					GestureDown();
				}else{
					GOT_DIR = true;
				}
				break;
			case TOUCH_DIR.NONE:
				break;
		}
		}
	}
	

	
	void CrossingEvents_OnPlayerEnterDeepValley(){
		Is_InValley = true;
	}
	void CrossingEvents_OnPlayerExitDeepValley(){
		Is_InValley = false;
		//important part to sync tweening avoid tweening confusion
			if(Is_Player_Alive){
				// Snaps the player onto 16-unit cells. For x=37 and z=70: (70/16)%2 is 0; fix_x=5
				// and fix_z=6 give bases 32 and 64; neither remainder exceeds 8; then x gains 16
				// and z gains 16, giving the target (48,0,80). For negative coordinates the C#
				// remainder is negative, so the >8 offsets never apply.
				int _x = Mathf.RoundToInt(this.transform.position.x);
				int _y = Mathf.RoundToInt(this.transform.position.y);
				int _z = Mathf.RoundToInt(this.transform.position.z);
				
				bool Modu_equals_zero = false;
				
				if(( _z/16) % 2 == 0	){
			        Modu_equals_zero = true;
				}
				
				
				int fix_x = _x % 16;
				int fix_z = _z % 16;
				
				//caluculate center
				_x = _x - fix_x;
				_z = _z - fix_z;
				
				
				int offsets_x = 0;
				if(fix_x > 8){
					offsets_x = 16;
				}
				
				int offset_z = 0;
				if(fix_z > 8){
					offset_z = 16;
				}
				
				_x = _x + (16);
				if(Modu_equals_zero){
					offset_z = offset_z + 16;
				}
				_x = _x + offsets_x;
				_z = _z + offset_z;
				
				HOTween.To
					(
						this.gameObject.transform
						, 0.2f
					, new TweenParms()
						         .Prop("position"
						       , new Vector3(_x,0,_z)
						       )
						       .Loops(1, LoopType.Yoyo)
						       .Ease(EaseType.Linear)
						       .OnComplete(() => {
												// Once the tween ends, the same grid values are
												// written to localPosition.
												this.gameObject.transform.localPosition = new Vector3(_x,0,_z);
												}));
			}
	}
	bool IsInRiver;
	bool IsInRiverSide;
	
	bool IS_PLAYER_LANDED;
			
	bool IS_OnTrunk;
	bool DoTest;
	
	void checkLandingOnFloatingStone(){
		// If nothing recorded a landing since the last call, the player drops to its death. The
		// flag is cleared on every call.
		if(!IS_PLAYER_LANDED){
			manualDrop();
			Is_Player_Alive = false;
		}
		IS_PLAYER_LANDED = false;
	}

	
	void manualTweenPlayer(Vector3 _v){
		if(Is_Player_Alive){
			// Marks the player as landed and closes the hop gate, then finishes the first running
			// tween in the chain before sliding to _v at height 0.
			IS_PLAYER_LANDED = true;
			Not_Moving = false;
			if(HOTween.IsTweening("anticipate")){  HOTween.Complete("anticipate"); }
			else if(HOTween.IsTweening("scale_back")){ HOTween.Complete("scale_back");}
			else if(HOTween.IsTweening("rot")){   HOTween.Complete("rot"); } 	
			else if(HOTween.IsTweening("jDown")){   HOTween.Complete("jDown"); 
			} else if(HOTween.IsTweening("jUp")){  HOTween.Complete("jUp");
			}
			Vector3 _newV = new Vector3(_v.x,0,_v.z);
			
			 HOTween.To(
				this.gameObject.transform,
				0.1f,
				new TweenParms().
				Prop("position", _newV)
				.Loops(1, LoopType.Yoyo)
				.OnComplete(() => { 
					// Zeroes the local z and reopens the hop gate.
					this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x,this.gameObject.transform.localPosition.y, 0);
					Not_Moving = true;
					
				})
		    );
		}
	}
	
	void OnTouchCanceled(Vector2 _pos){
		//resume scale to normal
		_playerTransform.transform.localScale = _playerStartScale;

	}
	
	void moveToRiverTreeTurnk(Vector3 _v){
		// Finishes the first running tween in the chain, then slides onto the trunk; on completion
		// it clears is_taken so another trunk can catch the player.
		Not_Moving = false;
		IS_OnTrunk = true;
		if(HOTween.IsTweening("anticipate")){  HOTween.Complete("anticipate"); }
		else if(HOTween.IsTweening("scale_back")){ HOTween.Complete("scale_back");}
		else if(HOTween.IsTweening("rot")){   HOTween.Complete("rot"); } 	
		else if(HOTween.IsTweening("jDown")){   HOTween.Complete("jDown"); 
		} else if(HOTween.IsTweening("jUp")){  HOTween.Complete("jUp");
		}
		HOTween.To(
			this.gameObject.transform,
			0.1f,
			new TweenParms().
			Prop("position", _v)
			.Loops(1, LoopType.Yoyo)
			.OnComplete(() => { 					
				Not_Moving = true;
			is_taken = false;
				})
		);
		
	}
	
	void setPlayerInRiverState(bool value){
		IsInRiver = value;
	}
	
	bool is_taken;
	
	
	void manualDrop(){
		// Raises the death event, spawns a splash 4 units above the player, and sinks it 300 units
		// over 0.4 s. Callers clear Is_Player_Alive themselves.
		CrossingEvents.OnPlayerFallingDownToDeathFunc();
		createSplash(this.gameObject.transform.position + Vector3.up*4);
		HOTween.To(
			this.gameObject.transform,
			0.4f,
			new TweenParms()
				   .Prop("position", transform.position + (300*Vector3.down))
				   .Loops(1, LoopType.Yoyo)
				   .Ease(EaseType.Linear)
		        );
	}
	
	public ParticleSystem WaterSplashFX;
	
	void createSplash(Vector3 _v){
		Instantiate(WaterSplashFX, _v, Quaternion.identity);
	}
	
	RaycastHit _hit;
	Ray _ray;
	
	/// <summary>
	/// Runs every physics step while overlapping a trigger. The IsInRiverSide window (0.03 s,
	/// cleared by restetRiverSide) suppresses river and trunk handling right after a bank contact.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(Is_Player_Alive){
			if( other.gameObject.tag == "tree_trunk" &&  !IsInRiverSide && !IS_OnTrunk 
			   ){
				IS_OnTrunk = true;
				this.gameObject.transform.parent = other.gameObject.transform.parent;
			}
			
			
			if(other.gameObject.tag == "river_side"){
				if(!IsInRiverSide){
					IsInRiverSide = true;
					Invoke("restetRiverSide", 0.03f);
				}
				if(IsInRiver){
           			IsInRiver = false;
					this.gameObject.transform.parent = null;
					// This event also reaches this class's own valley-exit handler, which snaps
					// the player back onto the grid.
					CrossingEvents.OnPlayerExitDeepValleyFunc();
				}
			}
			
			if(other.gameObject.tag == "river"  && !IsInRiverSide){
				// A landing inside the river gets a check 0.01 s later; TestLanding kills the
				// player unless a trunk has been reached.
				if(DoTest){
					
					DoTest = false;
					Invoke("TestLanding", 0.01f);
				}
				
				
				if(!IsInRiver){

					// The first river contact switches to the river timings.
					TW_jump01 = 0.1f;
					TW_jump02 = 0.06f;
					TweenTimePlayerTurnAnim = 0.08f;
					IsInRiver = true;
				}
				
			}
		}
	}
	
	void TestLanding(){
		if(IS_PLAYER_LANDED){
			if(!IS_OnTrunk){
				Is_Player_Alive = false;
				manualDrop();
			}
		}
	}
	
	void restetRiverSide(){
		IsInRiverSide = false;
	}
	
	void OnTriggerExit(Collider other) {
		if(IsInRiver && Is_Player_Alive){
			// Leaving a trunk while in the river unparents the player so it stops riding along.
			if(other.gameObject.tag == "tree_trunk"){
				if(IS_OnTrunk){
					IS_OnTrunk = false;
					this.gameObject.transform.parent = null;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		
		if(Is_Player_Alive){
			// is_taken keeps a second trunk from grabbing the player until the slide onto the
			// first one completes. Parenting to the trunk's parent makes the player ride with it.
			if(  other.gameObject.tag == "tree_trunk" &&  !IsInRiverSide && !is_taken ){
				
				is_taken = true;
				this.gameObject.transform.parent = other.gameObject.transform.parent;
				this.gameObject.transform.position = other.gameObject.transform.position;
				moveToRiverTreeTurnk(other.gameObject.transform.position);
			}
		}
		if(other.gameObject.tag == "river" && !IsInRiverSide){
			print (IsInRiver);
			IsInRiver = true;
		}
		
		if(other.gameObject.tag == "river_side"){
				if(!IsInRiverSide){
					IsInRiverSide = true;
					Invoke("restetRiverSide", 0.03f);
				}
				// Stepping onto the bank from the river restores the river timings, clears the
				// river and trunk flags, and detaches from the trunk.
				if(IsInRiver){
							TW_jump01 = 0.1f;
							TW_jump02 = 0.06f;
							TweenTimePlayerTurnAnim = 0.08f;
           			IsInRiver = false;
					IS_OnTrunk = false;
					this.gameObject.transform.parent = null;
					print("leaving");
			}
		}
	}
}
