/*
 * Manages one ground tile of the level. In Awake it caches the tile's collider edge and every
 * child transform. It also finds which lane controllers (road, railroad, river, creature, train
 * signal) sit in its hierarchy and sets one flag per kind. Is_Free is the switch: making a tile
 * occupied activates its hierarchy and starts each kind of controller found, and freeing it
 * deactivates everything. While enabled, a road tile listens for the special-vehicle event and
 * passes it to one randomly chosen road controller.
 */
using UnityEngine;
using System;
using System.Collections;

public class GroundTile : MonoBehaviour 
{
	public bool Is_Debug;
	
	/// <summary>
	/// World-space x of the collider's right edge, read once in Awake; stays 0 if the tile has no
	/// collider.
	/// </summary>
	[HideInInspector] public float XLimit;
	
	private Collider _collider;
	
	private GameObject _trainFlame;
	
	public int ArrayIndex;
	/// <summary>
	/// Set by startRoadVehicle so a tile's roads are started there at most once; nothing shown
	/// resets it.
	/// </summary>
	private bool _vehicleGotStarted;
	
	/// <summary>
	/// GetComponentsInChildren also returns the tile's own transform, and by default skips children
	/// that are inactive when Awake runs.
	/// </summary>
	private Transform[] _allTile_TransformObjects;
	
	private RoadManager[] _roadManagerScriptsArray;
	private bool thisISVehicleRoad;
	
	private int roadRand_num;
	/// <summary>
	/// Becomes true once the chosen road reports the special-vehicle event as taken; later events
	/// are ignored until the tile is disabled or enabled again.
	/// </summary>
	private bool isMessageSentFor_SP;
	
	private RailRoadManager[] _railRoadManagerArray;
	private bool thisISRailRoad;
	
	private RiverLaneManager[] _riverManagerScriptsArray;
	private bool thisISRiver;
	
	private creatureManager[] _creatureManagerScriptsArray;
	private bool thisISCreatureManager;
	
	private TrainSignalManager[] _trainSignalManagerScriptsArray;
	private bool thisISTrainSignalManager;

	public Vector3 TilePos = Vector3.zero;
	
	private bool _is_free = true; 
	
	
	
	private void Awake()
	{
		_collider = gameObject.collider;
		
		if(_collider)
		{
			XLimit = _collider.bounds.max.x;
		}else
		{
			Debug.LogWarning("No Collider Is Attached To This Tile" + gameObject.name);			
		}
		
		
		_allTile_TransformObjects = gameObject.transform.GetComponentsInChildren<Transform>();
		
		_roadManagerScriptsArray = gameObject.transform.GetComponentsInChildren<RoadManager>();
		
		if(_roadManagerScriptsArray.Length > 0)
			thisISVehicleRoad = true;
		
		
		_railRoadManagerArray = gameObject.transform.GetComponentsInChildren<RailRoadManager>();
		if(_railRoadManagerArray.Length > 0)
			thisISRailRoad = true;
		
		
		_riverManagerScriptsArray = gameObject.transform.GetComponentsInChildren<RiverLaneManager>();
		if(_riverManagerScriptsArray.Length > 0)
			thisISRiver = true;
		
		_creatureManagerScriptsArray = gameObject.transform.GetComponentsInChildren<creatureManager>();
		if(_creatureManagerScriptsArray.Length > 0)
			thisISCreatureManager = true;
		
		_trainSignalManagerScriptsArray = gameObject.transform.GetComponentsInChildren<TrainSignalManager>();
		if(_trainSignalManagerScriptsArray.Length > 0)
			thisISTrainSignalManager = true;
		
		
		
	}
	
	private void OnDisable()
	{
		// Only road tiles subscribed in OnEnable, so only they unsubscribe; clearing the flag lets
		// the next enable accept a special vehicle again.
		if(_roadManagerScriptsArray.Length > 0)
		{
			isMessageSentFor_SP = false;
			CrossingEvents.On_Call_SP_Vehicle -= CrossingEvents_On_Call_SP_Vehicle;
		}
		
	}
	
	private void OnEnable()
	{
		if(_roadManagerScriptsArray.Length > 0)
		{
			isMessageSentFor_SP = false;
			CrossingEvents.On_Call_SP_Vehicle += CrossingEvents_On_Call_SP_Vehicle;
		}
	}
	
	/// <summary>
	/// Picks one road uniformly, e.g. with 3 roads Random.Range(0, 3) yields 0, 1 or 2, and asks it
	/// to call the given vehicle type.
	/// </summary>
	private void CrossingEvents_On_Call_SP_Vehicle(Vehicle_type _vehicleTypeCur)
	{
		if(thisISVehicleRoad && !isMessageSentFor_SP)
		{
			roadRand_num = UnityEngine.Random.Range(0, _roadManagerScriptsArray.Length);
			
			_roadManagerScriptsArray[roadRand_num].SetVehicleTypeTo_Call(_vehicleTypeCur);
			
			// If the chosen road returns false, the next event tries another random road.
			isMessageSentFor_SP = _roadManagerScriptsArray[roadRand_num].Get_SP_EventState();
			
		}
		
	}
	
	
	/// <summary>
	/// Debug tiles are marked occupied at start, which activates their children and starts their
	/// controllers straight away.
	/// </summary>
	private void Start()
	{
		if(Is_Debug)
		{
			Is_Free = false;
		}
	}

    //for any corresponding tile, if you make any changes, then child tiles will also manifest the same change
	public bool Is_Free
	{
		get{ return _is_free; }
		set
		{
			_is_free = value;
							
			// Freeing deactivates every cached transform, including the tile's own object, so
			// OnDisable runs and a road tile stops listening for special vehicles.
			if(_is_free)
			{
				foreach(Transform _cur_tr_obj in  _allTile_TransformObjects)
				{

					_cur_tr_obj.gameObject.SetActive(false);
				}
				
			}else if(!_is_free)
			{
				if( _allTile_TransformObjects != null && _allTile_TransformObjects.Length > 0)
				{
					foreach(Transform _cur_tr_obj in  _allTile_TransformObjects)
					{
						_cur_tr_obj.gameObject.SetActive(true);
					}
				}

				// Controllers start only after the hierarchy is active; a tile holding several
				// kinds of lane starts all of them.
				if(thisISRailRoad)
				{
					foreach(RailRoadManager _railManager in _railRoadManagerArray)
						_railManager.startTrainEngine();
				}
				
				if(thisISVehicleRoad)
				{
					defineSpeed(_roadManagerScriptsArray.Length);
					StartCoroutine(startUpRoadManagerWithDelay(_roadManagerScriptsArray));
				}
				
				if(thisISRiver)
				{
					foreach(RiverLaneManager _riverManager in _riverManagerScriptsArray)
						_riverManager.startUp();
				}
				
				if(thisISCreatureManager)
				{
					foreach(creatureManager _creatureManager in _creatureManagerScriptsArray)
						_creatureManager.startUp();
				}
				
			}//if(!_is_free)
		}
	}
	
	/// <summary>
	/// Starts the roads one at a time, 0.4 s apart: with 3 roads they start at 0, 0.4 and 0.8 s
	/// after the call.
	/// </summary>
	private IEnumerator startUpRoadManagerWithDelay(RoadManager[] _r)
	{
		int count = 0;
		while(count < _r.Length)
		{
			_roadManagerScriptsArray[count].startUpTheRoad();
			count++;
			yield return new WaitForSeconds(0.4f);
		}
		
	}
	
	//this is used in motor city as there will be only one vehicle left active in the scene before reaching the level end. so if this is not Forces our
	//game will be blocked
	public void	ForceStartRoadVehicles()
	{
		startRoadVehicle();
	}

	/// <summary>
	/// Starts every road at once, but only for an occupied, non-railroad tile that has roads and
	/// has not been started this way before.
	/// </summary>
	private void startRoadVehicle()
	{
		if(_roadManagerScriptsArray.Length > 0 && !_vehicleGotStarted && !thisISRailRoad && !_is_free)
		{
			defineSpeed(_roadManagerScriptsArray.Length);

			_vehicleGotStarted = true;
			
			foreach(RoadManager _roadManager in _roadManagerScriptsArray)
			{
				_roadManager.startUpTheRoad();
			}
		}
		
		
	}
	
	/// <summary>
	/// Deactivates the tile, clears its static flag so it can move, lifts it 200 units and
	/// reactivates it, which also runs OnDisable and OnEnable.
	/// </summary>
	private void raiseTile()
	{
		gameObject.SetActive(false);
		
		gameObject.isStatic = false;
		
		transform.position = transform.position + Vector3.up * 200.0f;
		
		gameObject.SetActive(true);
	}
	
	private void defineSpeed(int numRoadCount)
	{
		// Only 3 or 4 roads get limits (93 to 116, 84 to 115); any other count broadcasts nothing.
		// BroadcastMessage reaches the tile and all its descendants.
		switch(numRoadCount)
		{
		case 3:
			gameObject.BroadcastMessage("setMinRoadSpeed", 93 , SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("setMaxRoadSpeed", 116 , SendMessageOptions.DontRequireReceiver);
			break;
		
		case 4:
			gameObject.BroadcastMessage("setMinRoadSpeed", 84 , SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("setMaxRoadSpeed", 115 , SendMessageOptions.DontRequireReceiver);
			break;
		}
	}
	
	private void OnTriggerEnter( Collider other )
	{
		// A collider tagged "gc" entering the trigger frees the tile, deactivating its whole
		// hierarchy.
		if(other.gameObject.tag == "gc")
		{
			Is_Free = true;
		}
	}
	
	/// <summary>
	/// Forwards the flag to each TrainSignalManager under the tile; tiles without one ignore it.
	/// </summary>
	private void canPlayTrainSignalAudio(bool value)
	{
		if(thisISTrainSignalManager)
		{
			foreach(TrainSignalManager _trainManager in _trainSignalManagerScriptsArray)
				_trainManager.canPlayTrainSignalAudio(value);
		}
	}
}
