/*
 * Moves one vehicle along its negative forward axis in a coroutine that steps once per physics
 * update, and reacts to triggers. Its RoadManager parent drives it through broadcast messages
 * (setSpeed, setRoadDirection_Offset, detect_goldCoin) and direct calls for special events.
 * Leaving an end_of_road trigger sends a regular vehicle back to the road start, while a special
 * vehicle detaches, deactivates and messages its old parent SpVehicle_reachedEnd. Touching the
 * player raises a one-time hit event, either side or front.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class VehicleManager : MonoBehaviour {

	//when is being set to run
	bool specialEvent = false;

	//sets when it starts the movement
	public Vehicle_type VehicleType = Vehicle_type.REGULAR;
	

	public string SP_NAME = string.Empty;
	
	Transform tempTr_SP_parent;

	float specialSpeed = 200;

	protected Transform _tr;
	bool _running = true;
	float VehicleSpeed = 40f;
	Vector3 _startPos = Vector3.zero;
	Vector3 _offSet_ColliderSize = Vector3.zero;
	/// <summary>
	/// +1 for right-to-left and -1 for left-to-right; multiplies the collider's z half-extent when
	/// placing the vehicle at the road start.
	/// </summary>
	int mathSign = 1;

	bool _is_inAction= true;

	bool _isLargeCreature;
	bool _largeCreaturesSpeedSet;

	//animVar
	public bool ScaleAnimOn;
	float _scaleAnimValue;

	bool Sp_veh_IS_TAKEN = false;

	float _startScaleY = 1;

	protected bool _isThisTrain = false;

	bool _isDetected_PWR = false;
	bool _isGoldCoin_PWR = false;

	RoadManager parentRoadManager;

	public virtual  void Start () {
	
		_tr = gameObject.transform;
		_startScaleY = _tr.localScale.y;
		
		parentRoadManager = transform.parent.GetComponent<RoadManager>();
		if (collider != null) {
			// Half the collider's z size, used to offset the reset position by one half-length.
			_offSet_ColliderSize = new Vector3 (0, 0,collider.bounds.extents.z);
		}
		if(_tr.parent != null){
			_startPos = _tr.parent.transform.position;
		}

		if (gameObject.tag == "big_creature") {
			_isLargeCreature = true;
		}

		defineSpecialVehicleAudio();

	}

	public virtual void OnEnable(){

		_isDetected_PWR = false;

		_tr = gameObject.transform;
		_startScaleY = _tr.localScale.y;
		
		if(_tr.parent != null){
			_startPos = _tr.parent.transform.position;
		}
		if (gameObject.tag == "big_creature") {
			_isLargeCreature = true;
		}
		// Started on each enable; OnDisable stops all coroutines, so only one move loop runs at a
		// time.
		StartCoroutine ("moveVehicle");
	}

	IEnumerator moveVehicle ()
	{
		while (true) {
			if(_running){
				//animation
				if (ScaleAnimOn) {
					// PingPong over 0 to 1 scaled by 0.35 adds 0 to 0.35 to the starting Y scale;
					// at time 1.5 it adds 0.175.
					_scaleAnimValue = Mathf.PingPong (Time.time,1 ) * .35f;
					_scaleAnimValue = Mathf.Clamp (_scaleAnimValue, 0f, 0.5f);
					_tr.localScale = new Vector3 (_tr.localScale.x, _startScaleY + _scaleAnimValue, _tr.localScale.z);
				}
				_tr.position = _tr.position - transform.forward * Time.deltaTime * VehicleSpeed;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	void resetPosition(){

		if(VehicleType == Vehicle_type.REGULAR){
			//reset position
			_running = false;
			_tr = gameObject.transform;
			// E.g. extents z 15 and mathSign -1 put the vehicle at the parent's z minus 15.
			_tr.position = _tr.parent.transform.position + ( mathSign * _offSet_ColliderSize);
			_running = true;
		}else{
			set_Sp_VehicleReachedEnd();
		}
	}

	void detect_goldCoin(){
		if(!_isGoldCoin_PWR){
			_isGoldCoin_PWR = true;
		}
	}

	void setSpeed(float _speed){
		_running = false;
		VehicleSpeed = _speed;
		_running = true;
	}

	void setRoadDirection_Offset(TRAFFIC_DIR _dir){
		if(_dir == TRAFFIC_DIR.FROM_LEFT_TO_RIGHT){
			mathSign = -1;
		}else if (_dir == TRAFFIC_DIR.FROM_RIGHT_TO_LEFT){
			mathSign = 1;
		}
	}

	void OnDisable(){
		_isDetected_PWR = false;
		_isGoldCoin_PWR = false;

		if(VehicleType != Vehicle_type.REGULAR && transform.parent != null){
			set_Sp_VehicleReachedEnd();
		}


		StopAllCoroutines();
	}

	void OnTriggerEnter(Collider other){

		if(other.gameObject.tag == "Player"){

			// The static flag lets only the first vehicle to touch the player raise the hit
			// events.
			if(!GameManagerScript.PLAYER_IS_HIT){
				GameManagerScript.PLAYER_IS_HIT = true;

				CrossingEvents.OnPlayerGotHitFunc();

				// A centre x gap above 18 counts as a side hit and carries the player with the
				// vehicle; e.g. vehicle x 130 and player x 100 give 30, a side hit; 18 or less,
				// including negative gaps, is a front hit.
				float X_Dif = collider.bounds.center.x - other.collider.bounds.center.x;
				if(X_Dif > 18){

					//Attached to vehicle
					other.gameObject.transform.parent = transform;

					CrossingEvents.OnPlayerGotHit_SideFunc();

				}else{

					CrossingEvents.OnPlayerGotHit_FrontFunc();
				}
			}
		}else if(other.gameObject.tag == "end_of_road"){

			if(_isThisTrain){
				gameObject.transform.parent.SendMessage("onTouchedEndOfRoad", SendMessageOptions.DontRequireReceiver);
			}

		}else if(other.gameObject.tag == "PWR" && !_isDetected_PWR){

			Debug.Log("PWR Vehicle");

			_isDetected_PWR = true;

			if(parentRoadManager != null){
				other.gameObject.SendMessage("notifyPWR",parentRoadManager, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "end_of_road"){

			if(!_isThisTrain){

				// A non-train stops at the road end; unless a special event is running,
				// resetPosition runs 0.1 s later, otherwise it stays stopped until RoadManager
				// repositions it.
				_running = false;

				if(!specialEvent){
					Invoke("resetPosition", .1f);
				}
			}else{
				gameObject.transform.parent.SendMessage("onCompleteTravel", SendMessageOptions.DontRequireReceiver);
			}

		}else if(_isGoldCoin_PWR && other.gameObject.tag == "gold_coin"){
			// Only after detect_goldCoin has armed this vehicle.
			other.gameObject.SendMessage("activateGoldCoin");
		}
	}

	public void Reset_regularVehCos_pos(Vector3 _p){
		if(VehicleType == Vehicle_type.REGULAR){
			//reset position
			_running = false;
			_tr = gameObject.transform;
			_tr.position = _tr.parent.transform.position + ( mathSign * _offSet_ColliderSize) + _p;
			_running = true;
		}
	}

	public void Set_Sp_Event (bool value){
		if(value){
			specialEvent = true;
			// Speed 350 applies at once; turning the event off leaves the speed to the next
			// setSpeed broadcast.
			VehicleSpeed = 350;
		}else{
			specialEvent = false;
		}
	}

	//only for special vehicle
	public void Set_Sp_VehicleSpeed(){
		defineSpecialVehicleSpeed();
	}

	public void Set_Sp_VehiclePos(Vector3 _v){
		_running = false;
		
		transform.position = _v;
		
		_running = true;
	}


	void defineSpecialVehicleAudio ()
	{
		
		// Chosen once in Start by SP_NAME; jet and unknown names trigger no audio.
		switch (SP_NAME) {
		case "president":
			CrossingEvents.On_President_AudioFunc(true, .5f,.30f);
			break;
		case "police":
			CrossingEvents.On_PoliceSiren_AudioFunc(true, .5f,.20f);
			break;
		case "jet":
			break;
		case "ambulance":
			CrossingEvents.On_PoliceSiren_AudioFunc(true, .5f,.30f);
			break;
		case "fire_truck":
			CrossingEvents.On_FireTruckSiren_AudioFunc(true, 1f,.20f);
			break;
		case "party":
			CrossingEvents.On_PartyCar_AudioFunc(true, .5f,.30f);
			break;
		default:
			break;
		}
	}

	void defineSpecialVehicleSpeed ()
	{
		// 300 is kept for types not listed; Random.Range with ints excludes the max, e.g.
		// EMERGENCY draws 240 to 329.
		specialSpeed = 300f;
		
		switch (VehicleType) {
		case Vehicle_type.PRESIDENT:
			specialSpeed = UnityEngine.Random.Range(180,265);
			
			break;
		case Vehicle_type.PARTY:
			specialSpeed = UnityEngine.Random.Range(200,270);
			
			break;
		case Vehicle_type.EMERGENCY:
			specialSpeed = UnityEngine.Random.Range(240,330);
			break;
		case Vehicle_type.AIR_PLANE:
			specialSpeed = UnityEngine.Random.Range(440,530);
			break;
		default:
			break;
		}

		setSpeed(specialSpeed);
	}

	void set_Sp_VehicleReachedEnd ()
	{
		if(transform.parent != null && transform.parent.gameObject.activeInHierarchy){

			// Unparenting first means RoadManager's broadcasts no longer reach this vehicle, and
			// OnDisable, fired by SetActive(false), sees no parent and does not call this again.
			tempTr_SP_parent = transform.parent;
			transform.parent = null;

			gameObject.SetActive(false);
			tempTr_SP_parent.SendMessage("SpVehicle_reachedEnd", true, SendMessageOptions.DontRequireReceiver);
		}
	}

}
