/*
 * Spawns and recycles the traffic for one road lane and runs its special-vehicle events. Start
 * reads the lane's Y rotation to pick travel direction and spawn rotation, adds a trigger collider
 * and finds the GameManagerScript; startUpTheRoad later instantiates the regular vehicles and
 * broadcasts direction and speed to child VehicleManagers by message. A special event is requested
 * through SetVehicleTypeTo_Call, started when a player-move event puts the player in range, and
 * ended by SpVehicle_reachedEnd, which the special vehicle sends back when it finishes. Static
 * flags shared by all roads stop a second road from requesting a special type that is already
 * running.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour
{
	//props
	public GameObject[] Vehicle_Arr;
	public VehicleManager[] _vehicleManagerScripts;

	//var
	Quaternion _QuaternionToSpawn;
	bool is_created = false;
	Vector3 _vDistance;
	GameManagerScript _gameManagerScript;
	BoxCollider _boxCollider;

	TRAFFIC_DIR _currentDirection;

	//limit
	int VehicleLimits = 2;
	float AllVehicleSpeed = 60f;

	//vehicle speed
	int _minSpeed = 62;
	/// <summary>
	/// These are int bounds for Random.Range, which excludes the max, so drawn speeds run from
	/// MinSpeed to MaxSpeed minus one, 62 to 79 by default.
	/// </summary>
	int _maxSpeed= 80;
	bool PWR_SpeedIsOn = false;

	//special event logic
	public bool can_SpecialEvent = false;//should start special event

	//share
	public static bool EmergencyVeh_IS_On = false;
	public static bool AirVeh_IS_On = false;
	public static bool PartyVeh_IS_On = false;

	Vector3 _curPlayerPos = Vector3.zero;

	/// <summary>
	/// One of these is drawn on each player move as the largest x distance at which the event may
	/// start.
	/// </summary>
	int[] _Sp_playerMinDis = {65,95};//dist to start the special event

	GameObject _Sp_Vehicle;
	VehicleManager _Sp_Vehicle_S;

	int _randSp_Num;

	bool found_Sp_veh;
	int _randDis;
	bool _SP_EventNow_On = false;

	Vector3 _newSp_VDis = Vector3.zero;

	Vehicle_type _currentVehToCall = Vehicle_type.NOTHING;

	//----properties
	
	public int MinSpeed {
		get {
			return _minSpeed;
		}
		set {
			_minSpeed = value;
		}
	}

	public int MaxSpeed {
		get {
			return _maxSpeed;
		}
		set {
			_maxSpeed = value;
		}
	}

	//----------------------MonoBehavior Functions--------------------------
	void Start ()
	{
		float rot_Y = gameObject.transform.rotation.eulerAngles.y;
		// A Y rotation up to 20 means right-to-left with vehicles turned 180; 170 or more means
		// left-to-right with no turn; angles in between leave both fields unassigned.
		if (rot_Y <= 20 ) {
			_currentDirection = TRAFFIC_DIR.FROM_RIGHT_TO_LEFT;
			_QuaternionToSpawn = Quaternion.Euler(0f,180,0f);

		}else if (rot_Y>= 170 ) {
			_currentDirection = TRAFFIC_DIR.FROM_LEFT_TO_RIGHT;
			_QuaternionToSpawn = Quaternion.Euler(0f,0,0f);
		}

		gameObject.AddComponent<Rigidbody>();
		gameObject.rigidbody.isKinematic = true;
		_boxCollider = gameObject.AddComponent<BoxCollider>();
		_boxCollider.size = new Vector3(10,40f,20);
		// The trigger box sits 700 units along the road's local z axis.
		_boxCollider.center = new Vector3(0,20f,700);
		_boxCollider.isTrigger = true;

		Vehicle_Arr = new GameObject[VehicleLimits];

		_gameManagerScript = GameObject.FindGameObjectWithTag("GameManagerObj").GetComponent<GameManagerScript>();
	}

	void OnEnable(){
		CrossingEvents.On_PlayerMoveToNewPosition += CrossingEvents_On_PlayerMoveToNewPosition;

		// If a power speed-up was applied before the road was disabled, re-enabling resets vehicle
		// positions and speed and lets setPWR_AllVehicleSpeed work again.
		if (PWR_SpeedIsOn) {
			SpVehicle_reachedEnd(true);
			PWR_SpeedIsOn = false;
		}
	}

	public void SetVehicleTypeTo_Call(Vehicle_type _vehicleType){
		// Only PARTY or EMERGENCY are accepted, and only when no road has that type running and
		// this road has no pending call; the event then waits for the player to come in range.
		if (_vehicleType == Vehicle_type.PARTY && !PartyVeh_IS_On && _currentVehToCall == Vehicle_type.NOTHING){

			_currentVehToCall = Vehicle_type.PARTY;
			can_SpecialEvent = true;

		}else if(_vehicleType == Vehicle_type.EMERGENCY && !EmergencyVeh_IS_On && _currentVehToCall == Vehicle_type.NOTHING){

			_currentVehToCall = Vehicle_type.EMERGENCY;
			can_SpecialEvent = true;
		}
	}

	public bool Get_SP_EventState(){
		return can_SpecialEvent;
	}

	void CrossingEvents_On_PlayerMoveToNewPosition (float x)
	{
		if(can_SpecialEvent && !_SP_EventNow_On){

			_randDis = Random.Range(0, _Sp_playerMinDis.Length);
			_randDis = _Sp_playerMinDis[_randDis];

			float _distanceBetween = transform.position.x - x;

			// Starts only when the road is more than 32 and at most the drawn threshold ahead of
			// the player in x; e.g. road x 100 and player x 20 give 80, which starts the event
			// only if 95 was drawn.
			if(_distanceBetween <= _randDis && _distanceBetween > 32){

				_SP_EventNow_On = true;
				can_SpecialEvent = false;

				// Regular vehicles switch to speed 350 and stop resetting at the road end while
				// the event runs.
				foreach(VehicleManager _sScript in _vehicleManagerScripts){
					_sScript.Set_Sp_Event(true);
				}

				callSpecialVehicle(_currentVehToCall);
				
			}
		}
	}	

	GameObject getRand_Sp_VehicleNum(List<GameObject> vehicleObjArr){

		_Sp_Vehicle = null;
		// Tries the random index, then one neighbour (the next, or the previous when at the end);
		// if both are active, or a one-entry list is active, it returns null. A chosen vehicle is
		// activated here and its VehicleManager cached for callSpecialVehicle.
		_randSp_Num = Random.Range(0, vehicleObjArr.Count);
		
		if(!vehicleObjArr[_randSp_Num].activeSelf){

			vehicleObjArr[_randSp_Num].SetActive(true);
			_Sp_Vehicle = vehicleObjArr[_randSp_Num];
			_Sp_Vehicle_S = vehicleObjArr[_randSp_Num].GetComponent<VehicleManager>();

		}else{//pick another prefab

			if(_randSp_Num < vehicleObjArr.Count - 1){
				_randSp_Num = _randSp_Num + 1;
			}else if(_randSp_Num > 0){
				_randSp_Num = _randSp_Num - 1;
			}

			if(!vehicleObjArr[_randSp_Num].activeSelf){

				vehicleObjArr[_randSp_Num].SetActive(true);
				_Sp_Vehicle = vehicleObjArr[_randSp_Num];
				_Sp_Vehicle_S = vehicleObjArr[_randSp_Num].GetComponent<VehicleManager>();
			}else{
				_Sp_Vehicle = null;
			}
		}

		return _Sp_Vehicle;
	}

	bool find_Sp_Vehicle(Vehicle_type _vehicleType){
		found_Sp_veh = false;
		switch (_vehicleType) {
		case Vehicle_type.EMERGENCY:

			// The flag is set before the search so other roads are blocked; if nothing is found,
			// callSpecialVehicle ends the event, which clears the flag again through
			// _currentVehToCall.
			EmergencyVeh_IS_On = true;
			_Sp_Vehicle = getRand_Sp_VehicleNum(_gameManagerScript._emergencyVehicleList);
			if(_Sp_Vehicle != null){
				found_Sp_veh = true;
			}
			break;
			
		case Vehicle_type.PARTY:

			PartyVeh_IS_On = true;
			_Sp_Vehicle = getRand_Sp_VehicleNum(_gameManagerScript._partyVehicleList);
			if(_Sp_Vehicle != null){
				found_Sp_veh = true;
			}
			break;
			
		case Vehicle_type.AIR_PLANE:

			AirVeh_IS_On = true;
			_Sp_Vehicle = getRand_Sp_VehicleNum(_gameManagerScript._airVehicleList);
			if(_Sp_Vehicle != null){
				found_Sp_veh = true;
			}
			break;
		}

		return found_Sp_veh;
	}

	void callSpecialVehicle (Vehicle_type _vehType_toCall)
	{
		found_Sp_veh = find_Sp_Vehicle(_vehType_toCall);
		if (found_Sp_veh) {
			_Sp_Vehicle.SetActive (true);
			_Sp_Vehicle_S.Set_Sp_VehicleSpeed ();
			_Sp_Vehicle.transform.rotation = _QuaternionToSpawn;

			// The special vehicle starts at the road origin and is parented so it can report back
			// with SpVehicle_reachedEnd.
			_Sp_Vehicle.transform.position = gameObject.transform.position;
			_Sp_Vehicle.transform.parent = transform;
		}else{
			SpVehicle_reachedEnd(true);
		}
	}

	void SpVehicle_reachedEnd (bool _v)
	{
		// Also reached by message from the special vehicle, which detaches itself first, so these
		// broadcasts no longer reach it.
		setUpOffsets(_currentDirection);
		int randSpeed = Random.Range(_minSpeed, _maxSpeed);
		setAllVehicleSpeed(randSpeed);
		
		if(_currentDirection == TRAFFIC_DIR.FROM_RIGHT_TO_LEFT){
			// Regular vehicles are laid out again one spacing apart, backwards for right-to-left;
			// e.g. spacing z 335 puts vehicle 1 at -335 from the start position, and each is set
			// running again.
			_newSp_VDis = -1f * _vDistance;
		}else if(_currentDirection == TRAFFIC_DIR.FROM_LEFT_TO_RIGHT){
			_newSp_VDis = _vDistance;
		}
		
		for(int i = 0; i < _vehicleManagerScripts.Length; i++){
			_vehicleManagerScripts[i].Reset_regularVehCos_pos(_newSp_VDis * i);
			_vehicleManagerScripts[i].Set_Sp_Event(false);
		}
		
		_SP_EventNow_On = false;
		can_SpecialEvent = false;

		if (_currentVehToCall == Vehicle_type.PARTY) {
			PartyVeh_IS_On = false;
		}else if(_currentVehToCall == Vehicle_type.EMERGENCY){
			EmergencyVeh_IS_On = false;
		}else if(_currentVehToCall == Vehicle_type.AIR_PLANE){
			AirVeh_IS_On = false;
		}

		_currentVehToCall = Vehicle_type.NOTHING;
	}

	void OnDisable(){
		// Disabling mid-event ends it so the static flags and vehicle states are not left set.
		can_SpecialEvent = false;
		if (_SP_EventNow_On) {
			SpVehicle_reachedEnd(true);
		}
		CrossingEvents.On_PlayerMoveToNewPosition -= CrossingEvents_On_PlayerMoveToNewPosition;
		StopAllCoroutines();
	}

	//--------------------Public Functions -----------------------------

	void setMinRoadSpeed(int v){
		MinSpeed = v;
	}
	void setMaxRoadSpeed(int v){
		MaxSpeed = v;
	}
	public virtual void startCreateVehicles(){

		if(!is_created){
			is_created = true;
			// Spacing of 320 to 349 units in z, drawn once; instance i spawns i spacings from the
			// road origin.
			int randSpace = Random.Range(320,350);
			_vDistance = new Vector3(0,0,randSpace);


			for(int i = 0; i < Vehicle_Arr.Length; i++){
				
				int randvNum = Random.Range(0,_gameManagerScript.VehicleList.Count);

				Vehicle_Arr[i] = Instantiate(_gameManagerScript.VehicleList[randvNum] ,transform.position + (i * _vDistance), _QuaternionToSpawn) as GameObject;
				Vehicle_Arr[i].transform.parent = gameObject.transform;
			}
		}

		// Runs on every call, even when the vehicles already exist, re-sending direction and a
		// fresh speed.
		setUpOffsets(_currentDirection);
		int minSpeed = Random.Range(_minSpeed, _maxSpeed);
		setAllVehicleSpeed(minSpeed);

		// Collected after spawning, so it covers the current children; a special vehicle parented
		// later by callSpecialVehicle is not added.
		_vehicleManagerScripts = gameObject.transform.GetComponentsInChildren<VehicleManager>();
	}

	public void setAllVehicleSpeed(float speed){
		BroadcastMessage("setSpeed", speed, SendMessageOptions.DontRequireReceiver);
	}

	void setUpOffsets(TRAFFIC_DIR _offset){
		BroadcastMessage("setRoadDirection_Offset", _offset, SendMessageOptions.DontRequireReceiver);
	}

	public void setPWR_AllVehicleSpeed(float speed){
		// Applies once; further calls are ignored until OnEnable resets the flag.
		if(!PWR_SpeedIsOn){
			PWR_SpeedIsOn = true;
			BroadcastMessage("setSpeed", speed, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Activate_CarCoinsDetector(){
		Debug.Log("activate car gold system");
		// Vehicles receiving this start activating gold coins whose triggers they leave.
		BroadcastMessage("detect_goldCoin", SendMessageOptions.DontRequireReceiver);
	}

	public void ExplodeVehicle(){
	}

	public void stopMovingTheVehicles(){
		Debug.Log("stop moving the vehilce");
	}

	public void startUpTheRoad(){
		// Invoke calls by name, so an override of startCreateVehicles is the one run, 0.2 s later.
		Invoke("startCreateVehicles", .2f);
	}


}
