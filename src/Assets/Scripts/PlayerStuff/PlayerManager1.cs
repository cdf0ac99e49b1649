/*
 * Moves a player character one grid step per tap using HOTween tweens, and tracks its state around
 * rivers and floating trunks. A touch squashes the model. A swipe while touching rotates it to one
 * of four yaws. Releasing the touch hops the root object 32 units along the facing, if the sensor
 * allows it, or first turns it Up when no swipe was seen. Trigger callbacks keep the river,
 * river-side and trunk flags, parent the player to trunks, and drop it into the water after a bad
 * landing. Tweens share the string ids "anticipate", "scale_back", "rot", "jUp" and "jDown", which
 * the death handlers kill by name.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Holoville.HOTween;

public class PlayerManager1: TouchManagerLogic {

    /// <summary>
    /// Total horizontal hop length: JumpOneUnit moves 23 (GLOBAL_UNIT-9) units in the rising tween
    /// and the remaining 9 in the falling one.
    /// </summary>
    private static readonly int GLOBAL_UNIT = 32;
    public GUISkin _sk;
    /// <summary>
    /// Gates Update's touch handling and most trigger logic; once false, no further moves start.
    /// </summary>
    public bool Is_Player_Alive;

    private GameObject _player;
    private Transform _playerTransform;
    /// <summary>
    /// Written only by CalculateDotProduct, from the model's forward compared with the arrow
    /// object's axes.
    /// </summary>
    public TOUCH_DIR _playerFacing;

    private Vector3 _playerStartScale;
    /// <summary>
    /// Squashed scale for the touch anticipation, e.g. a start scale of (1,1,1) gives (1.105, 0.89,
    /// 1.105).
    /// </summary>
    private Vector3 _playerAnticipateScale;

    private float _dotProduct_Right;
    private float _dotProduct_Forward;
    private GameObject GlobalArrow;
    private float GlobalArrowDotProduct_Right;
    private float GlobalArrowDotProduct_Forward;
    private int _curTextSwipe = 0;

    private bool JustTouched;
    private bool SwipingGesture;

    private Vector3 moveAnimVector;
    /// <summary>
    /// Rotation tween duration, rewritten by OnTouchEnded and the river triggers before the next
    /// turn is created.
    /// </summary>
    private float TweenTimePlayerTurnAnim = 0.02f;
    private bool CAN_JUMP = false;
    public int JumpAmount_VectorUp = 35;

    public EaseType PlayerTurning_EaseType;
    public EaseType PlayerJump_EaseType;
    public EaseType PlayerJumpComingDown_EaseType;
    public EaseType PlayerAnticipation_EaseType;

    private Vector3 DebugTest;
    private float curClickTime = 0f;
    private float lastClickTime = 0f;
    private float deltaClickTime = 0f;
    private float clickRate = 0.2f;
    private bool _fastAnimate = false;

    /// <summary>
    /// Durations of the rising and falling hop tweens, changed per release in OnTouchEnded and on
    /// river entry.
    /// </summary>
    private float TW_jump01 = 0.1f;
    private float TW_jump02 = 0.05f;
    private float aniticipateTime = 0.2f;

    /// <summary>
    /// Set when a swipe is seen during the current touch and consumed on release, choosing between
    /// hopping at once and turning Up first.
    /// </summary>
    private bool GOT_DIR = false;
    /// <summary>
    /// Locks out further swipes until the rotation tween's step completes and resetTurningValue
    /// clears it.
    /// </summary>
    private bool Character_Is_Turning = false;


    //  Testing  //
    private bool Not_Moving = true;
    private int testCount = 0;
    private bool off_screen = false;

    public bool Is_InValley {
        get {
            return _isInValley;
        }
        set {
            _isInValley = value;
        }
    }
    private bool _isInValley = false;
    private PlayerSensorManager _SensorManager;

    /////////////////////
    ///  Character  /////
    /////////////////////

    GameObject CurrentCharacter;
    GameDataManager _dataManager;
    string currentCharPath = "";

    /////////////////////
    ///  Jump State  ////
    /////////////////////

    bool IsInRiver = false;
    bool IsInRiverSide = false;
    bool IS_PLAYER_LANDED = false;
    bool IS_OnTrunk = false;
    bool DoTest = false;
    public ParticleSystem WaterSplashFX;

    private string TestingS = "none";

    private Vector2 TestVector2 = Vector2.zero;

    /////////////////////
    /// Start Function //
    /////////////////////

    RaycastHit _hit;
    Ray _ray;

    /// <summary>
    /// Stops a second trunk from grabbing the player until the move onto the current trunk
    /// finishes.
    /// </summary>
    bool is_taken = false;

    private  float limit_drag =  0.85f;

    /// <summary>
    /// Order matters: _playerTransform and GlobalArrow must be assigned before CalculateDotProduct
    /// reads them.
    /// </summary>
    private void Start () {
        spawnPlayer();
        Is_Player_Alive = true;
        // The sensors on this child decide, per facing, whether a hop is allowed.
        _SensorManager = transform.FindChild("SensorsHead").GetComponent<PlayerSensorManager>();
        HOTween.Init(true,true,true);
        _player = GameObject.FindGameObjectWithTag("player_fab");
        _playerTransform = _player.transform;
        _playerStartScale = _player.transform.localScale;
        // Each axis is scaled relative to the start scale, so prefabs of any size squash by the
        // same proportion.
        _playerAnticipateScale = new Vector3(_playerStartScale.x+(0.105f*_playerStartScale.x), _playerStartScale.y-(0.11f*_playerStartScale.y), _playerStartScale.z+(0.105f*_playerStartScale.z));
        GlobalArrow = GameObject.FindGameObjectWithTag("arrow");
        CalculateDotProduct();
        CrossingEvents.OnPlayerGotHit += CrossingEvents_OnPlayerGotHit;
        CrossingEvents.OnPlayerOffScreen += CrossingEvents_OnPlayerOffScreen;
        // Summoning the sky creature is handled exactly like going off screen.
        CrossingEvents.OnSummonSkyCreature+=CrossingEvents_OnPlayerOffScreen;
        CrossingEvents.OnPlayerEnterDeepValley += CrossingEvents_OnPlayerEnterDeepValley;
        CrossingEvents.OnPlayerExitDeepValley+= CrossingEvents_OnPlayerExitDeepValley;

    }

    /// <summary>
    /// Loads the prefab from Resources under "GameHeros" joined to the returned path with no
    /// separator added, spawns it at this object's position and parents it here, so hop tweens on
    /// this transform carry it along.
    /// </summary>
    private void spawnPlayer(){
        _dataManager = new GameDataManager();
        currentCharPath = _dataManager.GetSelectCurrentCharacter();
        CurrentCharacter = Instantiate(Resources.Load("GameHeros"+currentCharPath), gameObject.transform.position, Quaternion.identity) as GameObject;
        CurrentCharacter.transform.parent = gameObject.transform;
    }

    void OnDisable(){
        // Each subscription made in Start is removed here, one for one.
        CrossingEvents.OnPlayerGotHit -= CrossingEvents_OnPlayerGotHit;
        CrossingEvents.OnPlayerOffScreen -= CrossingEvents_OnPlayerOffScreen;
        CrossingEvents.OnSummonSkyCreature -= CrossingEvents_OnPlayerOffScreen;
        CrossingEvents.OnPlayerEnterDeepValley -= CrossingEvents_OnPlayerEnterDeepValley;
        CrossingEvents.OnPlayerExitDeepValley -= CrossingEvents_OnPlayerExitDeepValley;
    }

    /// <summary>
    /// Killing the five named tweens also drops their OnComplete callbacks, so a hop in flight
    /// never reaches its landing logic after death.
    /// </summary>
    void CrossingEvents_OnPlayerOffScreen ()
    {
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

    void CrossingEvents_OnPlayerGotHit ()
    {
        if(Is_Player_Alive){
            Is_Player_Alive = false;
            HOTween.Kill("anticipate");
            HOTween.Kill("scale_back");
            HOTween.Kill("rot");
            HOTween.Kill("jDown");
            HOTween.Kill("jUp");
            // Flattens the model, e.g. a (1,1,1) start scale becomes (1.34, 0.1, 1.3), and puts it
            // at height 2.
            _playerTransform.localScale = new Vector3(_playerStartScale.x+(0.34f*_playerStartScale.x), _playerStartScale.y-(0.9f*_playerStartScale.y), _playerStartScale.z+(0.3f*_playerStartScale.z));
            _playerTransform.position = new Vector3(_playerTransform.position.x,2f,_playerTransform.position.z);
        }
    }

    private void Update(){

        // UpdateTouch from the base class runs only while the player is alive.
        if(Is_Player_Alive){
            UpdateTouch();
        }
    }

    /////////////////////
    /// Debug Function //
    /////////////////////

    private void DebugFunc(){
        // Viewport coordinates run from 0 to 1 across the screen.
        DebugTest = Camera.main.WorldToViewportPoint(_playerTransform.position);
    }

    /////////////////////
    /// Simple Utility //
    /////////////////////

    private void resetAnimTouchValues(){
        // Restores scale and facing, and clears Not_Moving and JustTouched so the next touch can
        // anticipate again and the next release can start a move.
        _playerTransform.transform.localScale = _playerStartScale;
        CalculateDotProduct();
        Not_Moving = true;
        JustTouched = false;
    }

    /////////////////////
    /// Math Functions  /
    /////////////////////

    private void CalculateDotProduct(){
        // Rounding snaps float noise to -1, 0 or 1. If the pair matches no branch, e.g.
        // mid-rotation, facing and moveAnimVector keep their previous values.
        GlobalArrowDotProduct_Right = Mathf.Round(Vector3.Dot (_playerTransform.forward, GlobalArrow.transform.right));
        GlobalArrowDotProduct_Forward = Mathf.Round(Vector3.Dot (_playerTransform.forward, GlobalArrow.transform.forward));

        if(GlobalArrowDotProduct_Right == 0 && GlobalArrowDotProduct_Forward == -1){
            _playerFacing = TOUCH_DIR.LEFT;
            // The move vector uses the root object's axes, while the facing comes from the model's
            // rotation; the two stay consistent only while the root itself is not rotated.
            moveAnimVector = -gameObject.transform.right;
        }
        else if(GlobalArrowDotProduct_Right == 0 && GlobalArrowDotProduct_Forward == 1){
            moveAnimVector = gameObject.transform.right;
            _playerFacing = TOUCH_DIR.RIGHT;
        }
        else if(GlobalArrowDotProduct_Right == 1 && GlobalArrowDotProduct_Forward == 0){
            moveAnimVector = -gameObject.transform.forward;
            _playerFacing = TOUCH_DIR.DOWN;
        }
        else if (GlobalArrowDotProduct_Right == -1 && GlobalArrowDotProduct_Forward == 0){
            moveAnimVector = gameObject.transform.forward;
            _playerFacing = TOUCH_DIR.Up;
        }
    }
    //  Turning Start Animation  //
    private void anticipateAnim(){
        // One loop of a yoyo plays forward only, so the model stays squashed until a later scale
        // reset.
        HOTween.To(_playerTransform.transform,(aniticipateTime),
            new TweenParms()
            .Prop ("localScale", _playerAnticipateScale)
            .Loops(1, LoopType.Yoyo)
            .Id("anticipate")
            .Ease(PlayerAnticipation_EaseType)
            );
    }

    private void Testing(){

    }

    //  Character Turning  //
    private void TurnAndMoveCharacter(TOUCH_DIR _swipDir){
        // Snaps the anticipation to its end before shrinking back to the start scale over 0.03 s.
        // Up and NONE start no rotation.
        HOTween.Complete("anticipate");
        HOTween.To(_playerTransform.transform,(0.03f),
            new TweenParms()
            .Prop ("localScale", _playerStartScale)
            .Loops(1, LoopType.Yoyo)
            .Id("scale_back")
            .Ease(PlayerAnticipation_EaseType)
            );
        switch (_swipDir){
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

    //  Reset  Turning Value and check if the charcaters can move forward or not//
    private void resetTurningValue(){
        // Runs as the rotation tween's step-complete callback: stores whether the sensor reports
        // this side free, unlocks turning and recomputes facing from the finished rotation.
        CAN_JUMP = _SensorManager.isThisSideFree(_playerFacing);
        Character_Is_Turning = false;
        CalculateDotProduct();
    }

    //  Rotate Playter Up  //
    private void GestureUp(){
        // Each direction maps to a fixed yaw (Up 270, Down 90, Right 0, Left 180) and keeps the
        // current x and z euler angles.
        Vector3 _rotv3_default = _playerTransform.transform.localRotation.eulerAngles;
        _rotv3_default = new Vector3(_rotv3_default.x,270,_rotv3_default.z);
        HOTween.To(_playerTransform.transform,(TweenTimePlayerTurnAnim),new TweenParms()
                   .Prop ("localRotation", _rotv3_default)
                   .Id("rot")
                   .Loops(1, LoopType.Yoyo)
                   .Ease(PlayerTurning_EaseType)
                   .OnStepComplete(resetTurningValue));
    }

    /// <summary>
    /// Used on release without a swipe: if the model already faces Up it hops at once, otherwise
    /// the hop starts when the rotation step completes.
    /// </summary>
    private void turnUpwardByDefault(){
        if(_playerFacing != TOUCH_DIR.Up){
            Vector3 _rotv3_default = _playerTransform.transform.localRotation.eulerAngles;
            _rotv3_default = new Vector3(_rotv3_default.x,270,_rotv3_default.z);
            HOTween.To(_playerTransform.transform,(TweenTimePlayerTurnAnim),new TweenParms()
                .Prop ("localRotation", _rotv3_default)
                .Id("rot")
                .Loops(1, LoopType.Yoyo)
                .Ease(PlayerTurning_EaseType)
                .OnStepComplete(JumpOneUnit));
        }else{
            JumpOneUnit();
        }
    }

    //  Rotate Playter Down  //
    private void GestureDown(){
        Vector3 _rotv3_default = _playerTransform.transform.localRotation.eulerAngles;
        _rotv3_default = new Vector3(_rotv3_default.x,90,_rotv3_default.z);
        HOTween.To (_playerTransform.transform,(TweenTimePlayerTurnAnim),new TweenParms()
                    .Prop ("localRotation", _rotv3_default)
                    .Id("rot")
                    .Loops(1, LoopType.Yoyo)
                    .Ease(PlayerTurning_EaseType)
                    .OnStepComplete(resetTurningValue));
    }

    //  Rotate Playter Right  //
    private void GestureRight(){
        Vector3 _rotv3_default = _playerTransform.transform.localRotation.eulerAngles;
        _rotv3_default = new Vector3(_rotv3_default.x,0,_rotv3_default.z);
        HOTween.To (_playerTransform.transform,(TweenTimePlayerTurnAnim),new TweenParms()
                    .Prop ("localRotation", _rotv3_default)
                    .Id("rot")
                    .Loops(1, LoopType.Yoyo)
                    .Ease(PlayerTurning_EaseType)
                    .OnStepComplete(resetTurningValue));
    }

    //  Rotate Playter Left  //
    private void GestureLeft(){
        Vector3 _rotv3_default = _playerTransform.transform.localRotation.eulerAngles;
        _rotv3_default = new Vector3(_rotv3_default.x,180,_rotv3_default.z);
        HOTween.To (_playerTransform.transform,(TweenTimePlayerTurnAnim),new TweenParms()
                    .Prop ("localRotation", _rotv3_default)
                    .Id("rot")
                    .Loops(1, LoopType.Yoyo)
                    .Ease(PlayerTurning_EaseType)
                    .OnStepComplete(resetTurningValue));
    }

    //  Character Jump Movement  //
    private void JumpOneUnit(){
        // Facing is recomputed first so moveAnimVector matches the current rotation before the
        // sensor is asked.
        CalculateDotProduct();
        CAN_JUMP = _SensorManager.isThisSideFree(_playerFacing);
        if(CAN_JUMP){
            CrossingEvents.On_CharacterWalkingAudioFunc(true,0.5f,0.0f);
            // A rotation still running is finished so the model hops with its final yaw.
            if(HOTween.IsTweening("rot")){
                HOTween.Complete("rot");
            }
            IS_PLAYER_LANDED = false;
            IS_OnTrunk = false;
            // Two chained tweens: from (0,0,0) with the move vector +z, jUp ends at (0,35,23) and
            // jDown at (0,0,32). Each target is computed when its tween is created, so jDown
            // starts from wherever jUp actually ended.
            HOTween.To(gameObject.transform,TW_jump01,new TweenParms()
                .Prop ("position", gameObject.transform.position + (moveAnimVector*(GLOBAL_UNIT-9)) + (gameObject.transform.up*JumpAmount_VectorUp))
                .Loops(1, LoopType.Yoyo).Id("jUp")
                .Ease(PlayerJump_EaseType)
                .OnComplete(()=>{
                HOTween.To(gameObject.transform,TW_jump02,new TweenParms()
                    .Prop("position", gameObject.transform.position + (moveAnimVector*9f) - (gameObject.transform.up*JumpAmount_VectorUp))
                    .Loops(1, LoopType.Yoyo).Id("jDown")
                    .Ease(PlayerJumpComingDown_EaseType)
                    .OnComplete(()=>{
                        CrossingEvents.OnPlayerLandingFromJumpFunc();
                        resetAnimTouchValues();
                        IS_PLAYER_LANDED = true;
                        // Marks a landing inside the river. OnTriggerStay on river consumes the
                        // flag and schedules TestLanding.
                        if(IsInRiver && IS_PLAYER_LANDED){
                            DoTest = true;
                        }
                }));
            }));
            // The step-ahead event fires when an Up hop starts, not when it lands.
            if(_playerFacing == TOUCH_DIR.Up){
                CrossingEvents.OnOneStepAheadFunc();
            }
        }else{
            // A blocked hop still resets the touch state so the next release can try again.
            resetAnimTouchValues();
        }
    }

    //  Anticipation On Touch Begin  //
    private void OnTouchBegin(Vector2 touchPos){
        // JustTouched keeps a held touch from restarting the anticipation every frame.
        if(!JustTouched){
            JustTouched = true;
            anticipateAnim();
        }
    }

    //  Touch Ended  //
    private void OnTouchEnded(){
        _playerTransform.transform.localScale = _playerStartScale;

        // Releases 0.2 s apart (e.g. at 1.00 and 1.20) give a delta under 0.35, selecting quick
        // timings. lastClickTime starts at 0, so a first release within 0.35 s of start also
        // counts as quick.
        curClickTime = Time.time;
        deltaClickTime = curClickTime - lastClickTime;
        lastClickTime = curClickTime;

        if(deltaClickTime < 0.35){

            if(!IsInRiver){
                TW_jump01 = 0.05f;
                TW_jump02 = 0.02f;
                TweenTimePlayerTurnAnim = 0.05f;

                // The else-if chain finishes only the first running tween in the order anticipate,
                // scale_back, rot.
                if(HOTween.IsTweening("anticipate")){
                    HOTween.Complete("anticipate");
                }
                else if(HOTween.IsTweening("scale_back")){
                    HOTween.Complete("scale_back");
                }
                else if(HOTween.IsTweening("rot")){
                    HOTween.Complete("rot");
                }
            }else{
                // Quick taps in the river still get slower timings than quick taps on land.
                TW_jump01 = 0.1f;
                TW_jump02 = 0.06f;
                TweenTimePlayerTurnAnim = 0.08f;

                if(HOTween.IsTweening("anticipate")){
                    HOTween.Complete("anticipate");
                }
                else if(HOTween.IsTweening("scale_back")){
                    HOTween.Complete("scale_back");
                }
                else if(HOTween.IsTweening("rot")){
                    HOTween.Complete("rot");
                }
            }

        }else{
            TW_jump01 = 0.1f;
            TW_jump02 = 0.07f;
            TweenTimePlayerTurnAnim = 0.07f;
        }

        // Not_Moving blocks overlapping moves until a landing or a blocked hop resets it through
        // resetAnimTouchValues.
        if(Not_Moving){
            Not_Moving = false;
            CrossingEvents.OnTouchUpFunc();
            // A swipe already turned the model, or found it facing that way, so the rotation is
            // finished and the hop starts now.
            if(GOT_DIR){
                HOTween.Complete("rot");
                GOT_DIR = false;
                JumpOneUnit();
            }else{
                turnUpwardByDefault();
            }
        }
    }

    //  Turn Toward The Swipe Direction  //
    private void OnTouchMoving(TOUCH_DIR _dir){
        // A swipe matching the current facing only sets GOT_DIR and starts no rotation tween.
        if(!Character_Is_Turning){
            switch (_dir){
                case TOUCH_DIR.Up:
                    if(_playerFacing != TOUCH_DIR.Up){
                        Character_Is_Turning = true;
                        GOT_DIR = true;
                        GestureUp();
                    }else{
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

    void CrossingEvents_OnPlayerEnterDeepValley ()
    {
        Is_InValley = true;
    }

    void CrossingEvents_OnPlayerExitDeepValley ()
    {
        // Snaps the player onto a 16-unit grid. Example x=37, z=50: 50/16=3 is odd; _mod=5,
        // _mod2=2; x becomes 32+16=48 and z stays 48. For z=40: 40/16=2 is even, _mod2=8 adds
        // nothing, the even row adds 16, so z=48.
        Is_InValley = false;
        if(Is_Player_Alive){
            int _x = Mathf.RoundToInt(transform.position.x);
            int _y = Mathf.RoundToInt(transform.position.y);
            int _z = Mathf.RoundToInt(transform.position.z);

            bool check_even_odd = false;
            if (_z/16 % 2 == 0){check_even_odd = true;}

            // C# % keeps the sign, so x=-5 gives _mod=-5 and _x=0.
            int _mod = _x%16;
            int _mod2 = _z%16;

            _x-=_mod;
            _z-=_mod2;

            int _tempValue_x = 0;
            if(_mod>8){_tempValue_x = 16;}

            int _tempValue_z = 0;
            if(_mod2>8){_tempValue_z = 16;}

            _x+=16;

            if(check_even_odd){_tempValue_z+=16;}

            _x+=_tempValue_x;
            _z+=_tempValue_z;

            HOTween.To(gameObject.transform,0.2f,new TweenParms()
                .Prop("position", new Vector3(_x,0.0f,_z))
                .Loops(1,LoopType.Yoyo)
                .Ease(EaseType.EaseInExpo)
                .OnComplete(()=>{
                // After the eased move, the same coordinates are written to localPosition.
                gameObject.transform.localPosition = new Vector3(_x,0f,_z);
            }));
        }
    }

    /// <summary>
    /// Drops and kills the player unless a landing was recorded since the last check; the flag is
    /// cleared each time, so every check needs a new landing.
    /// </summary>
    void checkLandingOnFloatingStone(){
        if(!IS_PLAYER_LANDED){
            manualDrop();
            Is_Player_Alive = false;
        }
        IS_PLAYER_LANDED = false;
    }

    void manualTweenPlayer(Vector3 _v){
        if(Is_Player_Alive){
            // Counting as landed keeps a pending landing check from dropping the player during
            // this forced move.
            IS_PLAYER_LANDED = true;
            Not_Moving = false;
            // Like OnTouchEnded, only the first running tween in chain order is completed.
            if(HOTween.IsTweening("anticipate")){
                HOTween.Complete("anticipate");
            }
            else if(HOTween.IsTweening("scale_back")){
                HOTween.Complete("scale_back");
            }
            else if(HOTween.IsTweening("rot")){
                HOTween.Complete("rot");
            }
            else if(HOTween.IsTweening("jDown")){
                HOTween.Complete("jDown");
            }
            else if(HOTween.IsTweening("jUp")){
                HOTween.Complete("jUp");
            }
            // The target is flattened to ground height; after the slide, local z is zeroed and
            // moves are allowed again.
            Vector3 _temp = new Vector3(_v.x,0f,_v.z);
            HOTween.To(gameObject.transform,0.1f,new TweenParms()
                       .Prop("position", _temp)
                       .Loops(1,LoopType.Yoyo)
                       .OnComplete(()=>{
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,0f);
                Not_Moving = true;
            }));
        }
    }

    private void OnTouchCanceled(Vector2 _pos){
        _playerTransform.transform.localScale = _playerStartScale;
    }

    /// <summary>
    /// Unlike manualTweenPlayer this runs even when the player is dead and keeps the target's
    /// height. Completion clears is_taken so another trunk can take the player.
    /// </summary>
    private void moveToRiverTreeTurnk(Vector3 _v){
        Not_Moving = false;
        IS_OnTrunk = true;
        if(HOTween.IsTweening("anticipate")){
            HOTween.Complete("anticipate");
        }
        else if(HOTween.IsTweening("scale_back")){
            HOTween.Complete("scale_back");
        }
        else if(HOTween.IsTweening("rot")){
            HOTween.Complete("rot");
        }
        else if(HOTween.IsTweening("jDown")){
            HOTween.Complete("jDown");
        }
        else if(HOTween.IsTweening("jUp")){
            HOTween.Complete("jUp");
        }
        HOTween.To(gameObject.transform,0.1f,new TweenParms()
                   .Prop("position", _v)
                   .Loops(1,LoopType.Yoyo)
                   .OnComplete(()=>{
            Not_Moving = true;
            is_taken = false;
        }));
    }

    void setPlayerInRiverState(bool value){
        IsInRiver = value;
    }

    void manualDrop(){
        // The death event is raised before the splash, which spawns 4 units above the player; the
        // player then sinks 300 units over 0.4 s.
        CrossingEvents.OnPlayerFallingDownToDeathFunc();
        createSplash(gameObject.transform.position+(Vector3.up*4f));
        HOTween.To(gameObject.transform,0.4f,new TweenParms()
                   .Prop("position", transform.position+(Vector3.down*300f))
                   .Loops(1,LoopType.Yoyo)
                   .Ease(EaseType.EaseInExpo));
    }

    void createSplash(Vector3 _v){
        // Spawns a copy of the particle system prefab at the given point.
        Instantiate(WaterSplashFX, _v, Quaternion.identity);
    }

    /// <summary>
    /// Runs every physics step while overlapping, so each branch uses flags to act once per
    /// contact.
    /// </summary>
    void OnTriggerStay(Collider other) {
        if(Is_Player_Alive == true){

            if(other.gameObject.tag == "tree_trunk" && IsInRiverSide == false && IS_OnTrunk == false){
                IS_OnTrunk = true;
                // Parenting to the trunk's parent makes the player ride along with it.
                gameObject.transform.parent = other.gameObject.transform.parent;

            }
            if(other.gameObject.tag == "river_side"){
                // IsInRiverSide stays true for 0.03 s after the last contact and meanwhile
                // suppresses the river and trunk branches.
                if(IsInRiverSide == false){
                    IsInRiverSide = true;
                    Invoke("restetRiverSide",0.03f);
                }
                if(IsInRiver == true){
                    IsInRiver = false;
                    gameObject.transform.parent = null;
                   // Leaving the river unparents the player before the valley-exit event is
                   // raised.
                   CrossingEvents.OnPlayerExitDeepValleyFunc();
                }
            }
            if(other.gameObject.tag == "river" && IsInRiverSide == false){
                if(DoTest){
                    DoTest = false;

                    // TestLanding runs 0.01 s later and reads IS_OnTrunk as it stands then.
                    Invoke("TestLanding",0.01f);

                }
                if(IsInRiver == false){
                    // River timings are applied only on the step that first sets IsInRiver.
                    TW_jump01 = 0.1f;
                    TW_jump02 = 0.06f;
                    TweenTimePlayerTurnAnim = 0.08f;

                    IsInRiver = true;
                }
            }
        }
    }

    /// <summary>
    /// Drops the player only when a landing happened and no trunk holds it.
    /// </summary>
    void TestLanding(){
        if(IS_PLAYER_LANDED){
            if(!IS_OnTrunk){
                Is_Player_Alive = false;
                manualDrop();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it silently breaks the river-side reset.
    /// </summary>
    void restetRiverSide(){
        IsInRiverSide = false;
    }

    void OnTriggerExit(Collider other) {
        // Leaving a trunk while in the river unparents the player, so it stops drifting with the
        // trunk.
        if(IsInRiver == true){
            if(other.gameObject.tag == "tree_trunk" ){
                if(IS_OnTrunk){
                    if(Is_Player_Alive == true){
                        IS_OnTrunk = false;
                        gameObject.transform.parent = null;
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {

        if(Is_Player_Alive == true){
            // The player is moved to the trunk's position at once and then tweened to that same
            // point, which completes running tweens and sets the trunk flags.
            if(other.gameObject.tag == "tree_trunk" ){
                if(IsInRiverSide == false){
                    if(is_taken == false){
                        is_taken = true;
                        gameObject.transform.parent = other.gameObject.transform.parent;
                        gameObject.transform.position = other.gameObject.transform.position;
                        moveToRiverTreeTurnk(other.gameObject.transform.position);

                    }
                }
            }
        }
        // Unlike the other branches, the river and river-side checks here do not require the
        // player to be alive.
        if(other.gameObject.tag == "river" && IsInRiverSide == false){

            Debug.Log(IsInRiver);
            IsInRiver = true;
        }
        if(other.gameObject.tag == "river_side"){
            if(IsInRiverSide == false){
                IsInRiverSide = true;
                Invoke("restetRiverSide",0.03f);
            }
            // Leaving the river sets the same timings used in the river, clears the trunk flag and
            // unparents the player.
            if(IsInRiver == true){

                TW_jump01 = 0.1f;
                TW_jump02 = 0.06f;
                TweenTimePlayerTurnAnim = 0.08f;

                IsInRiver = false;
                IS_OnTrunk = false;
                gameObject.transform.parent = null;
                Debug.Log("leaving");
            }
        }
    }

}
