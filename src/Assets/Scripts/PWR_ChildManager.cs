/*
 * Holds one power-up part that waits with its collider off until PWR broadcasts
 * activate_PWRCollider to it. On activation it plays its particle effect if there is one, enables
 * its collider and hides _child; a street-coin part also spawns coins around itself, one per
 * frame. notifyPWR takes a RoadManager and applies the part's effect: it sets all vehicle speeds
 * to 400 or 20, or turns on the road's car coin detector for EMPTY, and in each of these cases
 * disables the collider again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class PWR_ChildManager : MonoBehaviour {


	public Transform _child;

	public PWR_TYPE _curPWR = PWR_TYPE.EMPTY;

	public GameObject ParticleFX;

	private GameObject _partticle_obj;
	private ParticleSystem _particle;
	// we need the metal effects to show  

	// hack for the last second ... 
	public GameObject CoinObj;
	private RaycastHit _rayCastHit= new RaycastHit();
	private Ray _ray;


	private List<Vector3> _rStart_stGold;
	private Vector3 _upOffset;
	private Vector3 _downOffset;
	private int _streetGoldSteps;
	// Use this for initialization
	void Start () {

		if(collider != null)
		{
			collider.enabled =false;
		}

		if(ParticleFX != null)
		{
			_partticle_obj = Instantiate(ParticleFX,
			                           transform.position,
			                           Quaternion.identity)as GameObject;

			_partticle_obj.transform.parent = transform;

			_partticle_obj.transform.localPosition = Vector3.zero;
			// The -90 degree turn about x makes the effect's local forward axis point up.
			_partticle_obj.transform.localRotation =	Quaternion.Euler(new Vector3(-90,0,0));

			_particle = _partticle_obj.GetComponent<ParticleSystem>();

		}

		if(_curPWR == PWR_TYPE.STREET_COIN)
		{
			// Twenty spots lie 32 or 64 units out along the part's forward and right axes; spot 3,
			// for example, is 32 forward and 32 right. They are world positions fixed at Start, so
			// moving the part later does not shift them.
			_rStart_stGold = new List<Vector3>()
			{
				transform.position + transform.forward*32, //1
				transform.position + transform.forward*64,//2
				transform.position + transform.forward*32 + transform.right*32,//3
				transform.position + transform.forward*64 + transform.right*32,//4
				transform.position + transform.forward*32 + transform.right*64,//5
				transform.position - transform.forward*32, //6
				transform.position - transform.forward*64,//7
				transform.position - transform.forward*32 + transform.right*32,//8
				transform.position - transform.forward*64 + transform.right*32,//9
				transform.position - transform.forward*32 + transform.right*64,//10
				transform.position - transform.forward*32 - transform.right*32,//11
				transform.position - transform.forward*64 - transform.right*32,//12
				transform.position - transform.forward*32 - transform.right*64,//13
				transform.position - transform.right*32,//14
				transform.position - transform.right*64,//15
				transform.position + transform.forward*32 - transform.right*32,//16
				transform.position + transform.forward*64 - transform.right*32,//17
				transform.position + transform.forward*32 - transform.right*64,//18
				transform.position + transform.right*32,//19
				transform.position + transform.right*64,//20

			};

			_upOffset = Vector3.up*32;
			_downOffset = Vector3.down*32;
		}

	}

	void notifyPWR(RoadManager _road)
	{
		if(_curPWR == PWR_TYPE.CAR_SPEED_UP)
		{
			_road.setPWR_AllVehicleSpeed(400);
			// disables the collider
			collider.enabled = false;
		}
		else if (_curPWR == PWR_TYPE.CAR_SLOW_DOWN)
		{
			_road.setPWR_AllVehicleSpeed(20);
			// disables the collider
			collider.enabled = false;
		}
		else if(_curPWR == PWR_TYPE.EMPTY)
		{
			collider.enabled = false;
			_road.Activate_CarCoinsDetector();
		}

	}

	void setUp_StreetGold(int step)
	{	_ray = new Ray( _rStart_stGold[step] + _upOffset, Vector3.down );
		
		// The ray starts 32 units above the spot and reaches 40 down, to 8 below it, checking only
		// the ground_props layer; a coin is spawned only when nothing on that layer is hit in that
		// span.
		if ( Physics.Raycast( _ray, out _rayCastHit,40,1<<LayerMask.NameToLayer("ground_props") ) )
		{
		}
		else{
			GameObject _cObj = Instantiate(CoinObj,
			                               _rStart_stGold[step],
			                               Quaternion.identity)as GameObject;
			
			_cObj.transform.parent = transform;
		}
	}

	IEnumerator createStreet_GoldCoin()
	{
		while(true)
		{
			// _streetGoldSteps is never reset, so the 20 spots are handled once, and a later
			// activation ends the coroutine at once.
			if(_streetGoldSteps < _rStart_stGold.Count)
			{
				setUp_StreetGold(_streetGoldSteps);
				_streetGoldSteps ++;
			}
			else
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
	void activate_PWRCollider()
	{
		if(_partticle_obj != null)
		{
			_particle.Play();
		}

		if(collider != null)
		{
		collider.enabled = true;

		}

		if(_curPWR == PWR_TYPE.STREET_COIN)
		{

			StartCoroutine(createStreet_GoldCoin());

		}

		// _child must be assigned, because every activation hides it.
		_child.gameObject.SetActive(false);
	}
}
