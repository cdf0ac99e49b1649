/*
 * Sets up a power-up box. On start and on each later re-enable it draws one of three power-up
 * types by weighted chance, creates the matching prefab at a random spot among its "Cube"
 * children, and moves its trigger collider over that spot. The first object tagged "Player" to
 * enter the trigger runs that type's action once. Each action broadcasts activate_PWRCollider to
 * the box's children, and the gold-step action also raises PWR_Manager's golden step event.
 * Disabling the box destroys its current prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PWR : MonoBehaviour {

	public GameObject[] PWR_Prefabs;

	private KingdomChance PWR_Chance;

	private int[] _chancesPercentage;
	private string[] _chancesNames;


	private PWR_TYPE _current_PWR = PWR_TYPE.EMPTY;

	private GameObject PWR_preF;

	private Transform[] _prefabTrs;

	private List<Vector3> startPoses;
	
	private int randPos;
	
	private Quaternion prefabQ;
	
	/// <summary>
	/// This is the action run on the Player's first entry; createPrefab replaces the logging
	/// placeholder with the handler for the drawn type.
	/// </summary>
	private Action _actionToTake;
	private string curChance_Str= string.Empty;

	private bool _is_PWR_Activated;
	private bool boxIsSetUp;
	private string prefabName = string.Empty;


	private BoxCollider _boxCollider;

	// Use this for initialization
	void init() {
		// create just an anonymous method
		_actionToTake = new Action(delegate()
		                           {
			Debug.Log("action");
		});
		
		// Names and percentages are paired by index: CAR_SLOW_DOWN 50, STEP_GOLD 30, STREET_COIN
		// 20. The names come from PWR_TYPE's ToString, so Enum.Parse turns the drawn name back
		// into the type.
		_chancesNames = new string[]{PWR_TYPE.CAR_SLOW_DOWN.ToString(),
			PWR_TYPE.STEP_GOLD.ToString(),PWR_TYPE.STREET_COIN.ToString()};
		
		_chancesPercentage = new int[] {50,30,20};
		
		PWR_Chance = new KingdomChance(_chancesNames,_chancesPercentage);
		curChance_Str = PWR_Chance.TryYourChance();
		_current_PWR  = (PWR_TYPE) Enum.Parse(typeof(PWR_TYPE), curChance_Str );

		if(!boxIsSetUp)
		{

			// Gets the components of the Power Box
			_boxCollider = gameObject.GetComponent<BoxCollider>();
			// The kinematic Rigidbody lets the trigger collider raise OnTriggerEnter without
			// physics moving the box.
			gameObject.AddComponent<Rigidbody>();
			rigidbody.isKinematic =true;
			collider.isTrigger =true;

			startPoses = new List<Vector3>();
			
			// collect all the start positions of the Power 
			_prefabTrs = transform.GetComponentsInChildren<Transform>();
			
			foreach(Transform _child in _prefabTrs)
			{
				// Cube children only mark spawn spots: their local positions are stored and the
				// cubes hidden, once only, because boxIsSetUp stays true afterwards.
				if(_child.gameObject.name == "Cube")
				{
					Debug.Log("Cube");
					startPoses.Add(_child.localPosition);
					_child.gameObject.SetActive(false);
				}
			}
			boxIsSetUp = true;
		}
		
		
		createPrefab(_current_PWR);
		
	}
	
	void Start () {
		
		
		subScribeToEvents(true);
		
		// defult values set up 
		_is_PWR_Activated=false;


		init();

	}
	
	void createPrefab(PWR_TYPE _typeOf_PWR)
	{
		switch(_typeOf_PWR)
		{

		case PWR_TYPE.CAR_COIN:
			prefabName = "PWR_carCoin";
			_actionToTake = new Action(PWR_Manager_CarCoin);
			break;
		case PWR_TYPE.CAR_SLOW_DOWN:
			prefabName = "PWR_carMinus";
			_actionToTake = new Action(PWR_Manager_On_Car_SlowDown);
			break;
			
		case PWR_TYPE.CAR_SPEED_UP:
			prefabName = "PWR_carPlus";
			_actionToTake = new Action(PWR_Manager_On_Car_SpeedUp);
			break;
			
		case PWR_TYPE.STEP_GOLD:
			prefabName = "PWR_goldStep";
			_actionToTake = new Action(PWR_Manager_GoldStep);
			break;
			
		case PWR_TYPE.STREET_COIN:
			prefabName = "PWR_streetGold";
			_actionToTake = new Action(PWR_Manager_GoldStreet);
			break;
			
		}		
		// just incase we are going something wrong I don't think we should check for this ... 
		if(PWR_preF != null && !PWR_preF.activeInHierarchy){
			Destroy(PWR_preF);
		}
		// The int form of Random.Range leaves out its upper bound, so with 4 stored spots randPos
		// is 0 to 3.
		randPos = UnityEngine.Random.Range(0,startPoses.Count);
		
		
		foreach(GameObject _prefb in PWR_Prefabs)
		{
			
			if(_prefb.name == prefabName)
			{
				// Only the first prefab whose name equals prefabName is created; if no name
				// matches, this round has no prefab.
				PWR_preF = Instantiate(_prefb,startPoses[randPos],Quaternion.identity) as GameObject;
				PWR_preF.transform.parent = transform;
				
				if(_boxCollider)
				{
					// The collider keeps its y and takes the spot's x and z, so the trigger sits
					// over the spawned prefab.
					_boxCollider.center = new Vector3(startPoses[randPos].x,_boxCollider.center.y,startPoses[randPos].z);
				}
				PWR_preF.transform.localPosition = startPoses[randPos];
				break;	
			}	
			
		}
	}
	
	void subScribeToEvents(bool _v)
	{
		if(_v == true)
		{
		}
		
		else if(_v ==false)
		{
		}
	}
	
	void OnEnable()
	{
		// boxIsSetUp is false on the first enable, which comes before Start, so init runs only
		// once then; later enables draw a new power-up.
		if(boxIsSetUp)
		{
			subScribeToEvents(true);
			// defult values set up 
			_is_PWR_Activated=false;
			init();
		}
	}
	void OnDisable()
	{
		if(PWR_preF != null)
		{
			Destroy(PWR_preF);
		}
		subScribeToEvents(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// _is_PWR_Activated lets each draw fire only once; Start and OnEnable clear it before
		// calling init.
		if(other.tag == "Player" && !_is_PWR_Activated && _actionToTake !=null)
		{
			// mark that we can not do this again     
			_is_PWR_Activated=true;
			
			_actionToTake();
		}
		
	}
	
	void PWR_Manager_On_Car_SlowDown()
	{
		gameObject.BroadcastMessage("activate_PWRCollider",SendMessageOptions.DontRequireReceiver);
	}
	
	void PWR_Manager_On_Car_SpeedUp()
	{
		gameObject.BroadcastMessage("activate_PWRCollider",SendMessageOptions.DontRequireReceiver);
	}
	
	void PWR_Manager_GoldStep()
	{
		PWR_Manager.On_Golden_StepActivated_Func(true);
		
		gameObject.BroadcastMessage("activate_PWRCollider",SendMessageOptions.DontRequireReceiver);
	}
	
	void PWR_Manager_GoldStreet()
	{
		gameObject.BroadcastMessage("activate_PWRCollider",SendMessageOptions.DontRequireReceiver);
	}
	
	void PWR_Manager_CarCoin()
	{
		gameObject.BroadcastMessage("activate_PWRCollider",SendMessageOptions.DontRequireReceiver);
	}
}
