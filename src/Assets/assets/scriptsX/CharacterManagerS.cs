using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// Receives OnTouchBegin and OnTouchEnded from TouchManagerLogic. A touch squashes the character,
/// picks a direction, and on release runs turn, jump and reset as a chain of tween callbacks.
/// </summary>
public class CharacterManagerS : TouchManagerLogic {
	private Vector3 touchPositionBegin=Vector2.zero;
	RaycastHit _rayCastHit;
	//current moving dir
	Direction_Crossy _currentDir=Direction_Crossy.RIGHT;
	//used to keep track of the last positino the character moved to.
	Vector3 _moveToPos=Vector3.zero;
	//global character transform component
	Transform _transform;
	public Camera _cam;
	//used for calculating left right and forward directions
	float _dotProduct_RightSide;
	float _dotProduct_Forward;
	//used for getting touch and axle direction
	bool justTouched;
	bool AreWeTurning_LeftOrRight;
	bool CharacterIsAnimating;
	bool LastPosition;
	bool CanWeJump;
	//this global arrow is the parent game object which holds
	//the wall, arrows and character game objects 
	GameObject GlobalArrow;
	//very important value which lets us know where our character is moving in the game.
	float GlobalArrowDotProduct_Right;
	float GlobalArrowDotProduct_Forward;
	//Better decsription: if we have collided with another enviromental object,
	//either big car or any other thing, then this method will be activated.
	bool SomethingAheadOfUs;
	//this variable navigates for its string path
	string shadowPath="shadows/";
	GameObject _shadow;
	//our player's center so that we can get the distance
	//between the character and the shadow.
	Vector3 charaterPosition=Vector3.zero;
	bool IsCrushed;
	//first person camera ray
	Ray _screenPointToRay;
	//this gameObject will be the parent gameObject
	//of four child gameObjects which will act like sensors.
	//using ray casting to determine wether we can move
	//forward, front, left or right.
	SensorsHeadManager _headSonsorManager;
	//used to read the touch state to workout the touch and swingDown
	string touchState="None";
	//indicates the direction in which we will create a jump to.
	Direction_Crossy _currentMoveToDirection =Direction_Crossy.NONE;
	void Start () {
	}

	void Update () {
		//check for touch input
		UpdateTouch ();
	}
	void FixedUpdate(){
	}
	/// <summary>
	/// Prints out the touch swing directions.
	/// </summary>
	void OnGUI ()
	{
		OnGUITouch ();
	}
	//***********************************//
	//here from the parent class this function is called////
	void OnTouchBegin (Vector2 touchPos)
	{
		// Touches are ignored while a move is animating. justTouched keeps only the first begin
		// position until the touch ends.
		if(!CharacterIsAnimating){
			if(!justTouched){
				touchPositionBegin = touchPos;
				justTouched=true;
			}
		}
	}
	//************************************//
	void OnTouchEnded (Vector2 touchPos)
	{
		//scale the character to normal size.
		//if you are jumping then no need to 
		//disable player touch
		HOTween.To(_transform,0.1f,new TweenParms().
		           Prop("localScale",new Vector3(1.5f,1.5f,1.5f))
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutElastic)
		           .OnStepComplete(afterTouchEnded));
		//let's reset this bool
		justTouched=false;
		// Undoes the kinematic switch made in updateCharacterPlane, so physics acts on the
		// character again between moves.
		gameObject.rigidbody.isKinematic=false;
	}
	/// <summary>
	/// Runs when the release tween's step completes. The turns end by calling makeJumpAhead, and
	/// that always ends in resetValuesAfterAnimationIsDone. NONE starts no chain, so the reset must
	/// be called here or CharacterIsAnimating would stay true.
	/// </summary>
	void afterTouchEnded(){
		switch(_currentMoveToDirection){
				case Direction_Crossy.FRONT:
					makeJumpAhead();
				break;
				case Direction_Crossy.BACK:
					turnCharacterAround_180();
				break;
				case Direction_Crossy.LEFT:
					turnLeft();
				break;
				case Direction_Crossy.RIGHT:
					turnRight();
				break;
				default:
				break;
		}
		if(_currentMoveToDirection==Direction_Crossy.NONE){
			resetValuesAfterAnimationIsDone();
		}else{
			_currentMoveToDirection=Direction_Crossy.NONE;
		}
	}
	/// <summary>
	/// The sensor head is rotated by the same angle as the character, so its Left/Right/Front/Back
	/// flags keep matching the character's new facing.
	/// </summary>
	void turnCharacterAround_180(){
		Vector3 _euler=gameObject.transform.localRotation.eulerAngles;
		_euler=new Vector3(_euler.x,
		                   _euler.y+180,
		                   _euler.z);
		HOTween.To(gameObject.transform,0.2f,new TweenParms().
		           Prop("localRotation",_euler)
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutBack)
		           .OnStepComplete(makeJumpAhead));	
		_headSonsorManager.SendMessage("rotateSensors",180f,SendMessageOptions.DontRequireReceiver);
	}
	void turnLeft(){
		Vector3 _euler=gameObject.transform.localRotation.eulerAngles;
		_euler=new Vector3(_euler.x,
		                   _euler.y-90,
		                   _euler.z);
		HOTween.To(gameObject.transform,0.2f,new TweenParms().
		           Prop("localRotation",_euler)
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutBack)
		           .OnStepComplete(makeJumpAhead));	
		_headSonsorManager.SendMessage("rotateSensors",-90f,SendMessageOptions.DontRequireReceiver);
	}
	void turnRight(){
		Vector3 _euler=gameObject.transform.localRotation.eulerAngles;
		_euler=new Vector3(_euler.x,
		                   _euler.y+90,
		                   _euler.z);
		HOTween.To(gameObject.transform,0.1f,new TweenParms().
		           Prop("localRotation",_euler)
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutBack)
		           .OnStepComplete(makeJumpAhead));	
		_headSonsorManager.SendMessage("rotateSensors",90f,SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Jumps 32 units along the current forward. CanWeJump is true only if the sensor for the
	/// chosen side was free when the touch was read. Otherwise the reset still runs so that input
	/// is unlocked.
	/// </summary>
	void makeJumpAhead(){
		if(CanWeJump){
			HOTween.To(gameObject.transform,0.07f,new TweenParms().
			           Prop("position",_transform.position+_transform.forward*32f)
			           .Prop("localScale",new Vector3(1.5f,1.5f,1.5f))
			           .Loops(1,LoopType.Yoyo)
			           .Ease(EaseType.EaseInBounce)
			           .OnStepComplete(resetValuesAfterAnimationIsDone));
		}else{
			resetValuesAfterAnimationIsDone();
		}
	}
	void afterJumpAhead(){
		HOTween.To(gameObject.transform,0.07f,new TweenParms().
		           Prop("localScale",new Vector3(1.5f,1.5f,1.5f))
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInBounce)
		           .OnStepComplete(resetValuesAfterAnimationIsDone));
	}
	/// <summary>
	/// Snaps the yaw to a multiple of 90 so tween error doesn't build up over turns. Example: 87.3
	/// becomes 90 and 352 becomes 360. A yaw outside every window also becomes 360.
	/// </summary>
	void resetValuesAfterAnimationIsDone(){
		Vector3 _temp=gameObject.transform.localEulerAngles;
		var handleFour90Degrees=_temp.y;
		if (handleFour90Degrees>-10 && handleFour90Degrees<10) {
			handleFour90Degrees=0;
		}else if(handleFour90Degrees>170 && handleFour90Degrees<190){
			handleFour90Degrees=180f;
		}else if(handleFour90Degrees>80 && handleFour90Degrees<100){
			handleFour90Degrees=90f;
		}else if(handleFour90Degrees>260 && handleFour90Degrees<280){
			handleFour90Degrees=270;
		}else if(handleFour90Degrees>350 && handleFour90Degrees<390){
			handleFour90Degrees=360;
		}
		else{
			handleFour90Degrees=360;
		}
		gameObject.transform.localEulerAngles=new Vector3(_temp.x,handleFour90Degrees,_temp.z);
		// Clearing these lets the next touch start a new move.
		_currentMoveToDirection=Direction_Crossy.NONE;
		CanWeJump=false;
		CharacterIsAnimating=false;
	}
	/// <summary>
	/// Sorts the facing against GlobalArrow by dot products. The tests overlap, so their order
	/// decides the result. If none matches, _currentDir keeps its old value.
	/// </summary>
	void getGlobalCharacterDirection(){
		//dotProduct-right this is very important to let us know which direction we are moving.
		GlobalArrowDotProduct_Right=Vector3.Dot(_transform.forward,GlobalArrow.transform.right);
		GlobalArrowDotProduct_Forward=Vector3.Dot(_transform.forward,GlobalArrow.transform.forward);
		if(GlobalArrowDotProduct_Right<0.3f &&
		   GlobalArrowDotProduct_Forward>0.5f){
			_currentDir=Direction_Crossy.LEFT;
		}
		else if(GlobalArrowDotProduct_Right<0.3f &&
		        GlobalArrowDotProduct_Forward<-0.1f){
			_currentDir=Direction_Crossy.RIGHT;
		}
		else if(GlobalArrowDotProduct_Right>0.7f &&
		        GlobalArrowDotProduct_Forward<0.2f){
			_currentDir=Direction_Crossy.FRONT;
		}
		else if(GlobalArrowDotProduct_Right<0f &&
		        GlobalArrowDotProduct_Forward<0.2f){
			_currentDir=Direction_Crossy.BACK;
		}
	}
	void updateCharacterPlane(){
		
		// Horizontal plane through the character. The touch-begin ray is hit against it to get a
		// ground target.
		Plane _plane = new Plane(Vector3.up, _transform.position);
		float d = 0;
		_screenPointToRay = _cam.ScreenPointToRay (touchPositionBegin);
		if( justTouched && _plane.Raycast(_screenPointToRay,out d) && !CharacterIsAnimating){
			// Set before anything else, so this block runs at most once per move.
			CharacterIsAnimating=true;
			Vector3 _target = _screenPointToRay.GetPoint (d);  
			//it will start from the center of the character
			Vector3 _player_to_target = _target - transform.position;
			_player_to_target = _player_to_target.normalized;
			// A dot above 0.84 means the target lies within about 33 degrees of the right axis.
			_dotProduct_RightSide=Vector3.Dot(_transform.right,_player_to_target);
			//since this function will be fired on touch move.
			HOTween.To(_transform,0.05f,new TweenParms().
			           Prop("localScale",new Vector3(1.9f,0.7f,3f))
			           .Loops(1,LoopType.Yoyo)
			           .Ease(EaseType.EaseInElastic));
			// Kinematic while squashed, so the rigidbody doesn't push the character during the
			// pick. OnTouchEnded turns it back off.
			gameObject.rigidbody.isKinematic=true;
			//if we are turning right
			// by 90 degree
			if(_dotProduct_RightSide>0.84f){
				_currentMoveToDirection=Direction_Crossy.RIGHT;
				if(_headSonsorManager.RightISFree){
					CanWeJump=true;
				}
			}
			//if we are turning left by 90 degree
			else if(_dotProduct_RightSide<-0.84f){
				_currentMoveToDirection=Direction_Crossy.LEFT;
				if(_headSonsorManager.LeftISFree){
					CanWeJump=true;
				}
				Debug.Log("LEFT");
			}
			// When the character is upright and the offset is horizontal, a right-dot beyond 0.84
			// caps the forward-dot near 0.54, below the 0.61 limit. So a front/back result never
			// replaces a left/right one.
			if(!AreWeTurning_LeftOrRight){
				//now we are determining weather we are moving front or back
				//since we have ignored the two left and right directions.
				_dotProduct_Forward=Vector3.Dot(_transform.forward,_player_to_target);
				//if its greater than 0.61 we are facing towards front
				if(_dotProduct_Forward>0.61f){
					_currentMoveToDirection=Direction_Crossy.FRONT;
					if(_headSonsorManager.FrontISFree){
						CanWeJump=true;
					}
					Debug.Log("FRONT");
				}
				//if its vise-versa to the above function
				else if(_dotProduct_Forward<-0.61f){
					_currentMoveToDirection=Direction_Crossy.BACK;
					if(_headSonsorManager.BackISFree){
						CanWeJump=true;
					}
					Debug.Log("Back");
				}				
			}
		}		
		
	}
	/// <summary>
	/// Reached by message name, for example from the broadcast in CharacterTopGameObjectScript. It
	/// only flattens the scale and sets IsCrushed.
	/// </summary>
	void getKilledByCar(){
		IsCrushed=true;
		gameObject.rigidbody.sleepVelocity=0;
		HOTween.To(gameObject.transform,0.23f,new TweenParms().
		           Prop("localScale",new Vector3(3.5f,0.3f,4))
		           .Loops(1,LoopType.Yoyo)
		           .Ease(EaseType.EaseInOutBack));
	}
}
