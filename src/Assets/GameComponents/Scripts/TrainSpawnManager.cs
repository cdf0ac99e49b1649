/*
 * Spawns one train from the game manager's list under this object and loops it: wait delayTime_f,
 * switch on the signal, wait delayTime_f2, then move the train along this object's forward axis at
 * vehicleSpeed on every physics step. Awake finds GameManagerScript by tag, randomizes timing and
 * speed, adds a kinematic Rigidbody and a trigger box, and picks spawn side and rotation from this
 * object's yaw. Subclasses override setUpRandomValues and createTrainVehicle to change the values
 * and the vehicle list. OnDisable puts the train back at its start and stops the coroutines;
 * OnEnable restarts the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainSpawnManager : MonoBehaviour {
	
	// all gets Assigned by the Editor
	public GameObject TrainSignal;
	private bool _haveSignalLights;
	protected  GameObject _train;
	protected Transform _train_tr;
	protected GameManagerScript _gameManager;
	
	private List<GameObject> _trainList ;
	
	// default values for get update by the gameManager Later on
	
	protected TRAFFIC_DIR _currentDirection;
	protected Vector3 StartPosV3 = Vector3.zero;
	protected Quaternion _QuaternionToSpawn;
	
	/// <summary>
	/// Spawn distance along z from this object; negated in init when yaw is 20 or less.
	/// </summary>
	protected float _offSetZ = 600f;
	
	protected int vehicleSpeed = 360; // meter for sec
	protected float delayTime_f = 3f;
	protected float delayTime_f2 = 0.48f;
	
	private BoxCollider _boxCollider;
	private bool  anim_is_on =false;
	private int trainTweenID;
	// ----------------------------------- Awake
	void Awake(){
		
		if(TrainSignal != null){	_haveSignalLights = true; }else{}
		
		_gameManager = GameObject.FindGameObjectWithTag("GameManagerObj").GetComponent<GameManagerScript>(); 
		
		init();
	}
	
	public virtual void setUpRandomValues()
	{
		Random.seed = Random.Range(1,1000);
		
		// Float bounds give a delay from 2.2 to 4.1 s; int bounds exclude the maximum, so speed
		// runs from 618 to 1077.
		delayTime_f = Random.Range( 2.2f , 4.1f );
		
		vehicleSpeed = Random.Range(618 , 1078);
	}
	
	private void init()
	{
		setUpRandomValues();
		
		// add Object Collider and surrondings it self for the trigger
		this.gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		_boxCollider = this.gameObject.AddComponent<BoxCollider>();
		// A 10 by 40 by 20 trigger box centred 700 units along local z and 20 units up.
		_boxCollider.size = new Vector3(10f ,40f, 20f);
		_boxCollider.center = new Vector3(0,20f,700f);
		_boxCollider.isTrigger = true;
		
		
		// check the direction of the train 
		float yAngle = this.gameObject.transform.localEulerAngles.y;
		// Yaw 0 puts the spawn 600 units behind on z with the train turned 180 degrees; a yaw
		// between 20 and 170 matches neither branch and keeps the offset positive.
		if( yAngle <= 20){ 
			_currentDirection = TRAFFIC_DIR.FROM_RIGHT_TO_LEFT; 
			_QuaternionToSpawn = Quaternion.Euler(0f,180f,0f) ;
			_offSetZ = -_offSetZ; 
		}
		else if(yAngle >= 170){ 
			_currentDirection = TRAFFIC_DIR.FROM_LEFT_TO_RIGHT;        
			_QuaternionToSpawn = Quaternion.Euler(0f,0f,0f);
			_offSetZ = (_offSetZ); 
		}
		
		
		_trainList = new List<GameObject>();
		// With an empty manager list, _trainList stays an empty list.
		if(_gameManager.TrainVehicleList.Count > 0 ){		
			_trainList = _gameManager.TrainVehicleList;			
		}
		
		createTrainVehicle();
		StartCoroutine("startTrainAnimation");
		
	}
	
	private void onCompleteTravel()
	{
		// Moves the train back to its local start and runs the whole timed sequence again.
		_train_tr.localPosition = StartPosV3;
		anim_is_on = false;
		StopAllCoroutines();
		StartCoroutine("startTrainAnimation");	
	}	
	
	private void onTouchedEndOfRoad()
	{
		if(_haveSignalLights){ TrainSignal.SendMessage("TurnLightOn" , false , SendMessageOptions.DontRequireReceiver); }	
	}
	
	void OnDisable()
	{		
		_train_tr.localPosition = StartPosV3;
		anim_is_on = false;
		StopAllCoroutines();	
	}
	
	void OnEnable()
	{
		// Stopping by name before starting keeps a single startTrainAnimation running, including
		// the one init started in Awake just before OnEnable.
		anim_is_on = true;
		StopCoroutine("startTrainAnimation");
		StartCoroutine("startTrainAnimation");
	}
	
	IEnumerator movetrainForward()
	{
		while(true){
			// Moves along the spawner's forward axis, not the train's, and only while anim_is_on
			// holds.
			if(anim_is_on) _train.transform.position  += ( transform.forward * Time.deltaTime * vehicleSpeed );
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator startTrainAnimation()
	{
		yield return new WaitForSeconds(delayTime_f);
			
		// turn on the signal lights before the train starts moving
		if(_haveSignalLights){ TrainSignal.SendMessage("TurnLightOn" , true , SendMessageOptions.DontRequireReceiver); }
			
		yield return new WaitForSeconds(delayTime_f2);
		anim_is_on = true;
		
		// movetrainForward loops forever, so this coroutine runs until stopped.
		yield return StartCoroutine(movetrainForward());
	}	
	
	public virtual void createTrainVehicle()
	{
		int _random_vehicle = Random.Range(0,_trainList.Count);
		// The world spawn point is turned into a local position after parenting, so later resets
		// are relative to this object.
		StartPosV3 = new Vector3(transform.position.x ,transform.position.y,transform.position.z + _offSetZ);
		_train =  Instantiate( _trainList[_random_vehicle] , StartPosV3 , _QuaternionToSpawn) as GameObject;
		_train_tr = _train.transform;
        trainTweenID = _train.gameObject.GetHashCode() + "trainAnim".GetHashCode();
		_train.transform.parent = this.transform; 
		StartPosV3 = _train.transform.localPosition;		
	}
}
