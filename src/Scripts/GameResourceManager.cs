/*
 * Places a collectable pickup under this object and handles the player collecting it. On Start,
 * unless DoNot_Init is set, a roll decides whether to spawn a gold coin prefab from Resources; if
 * one spawns, the object gets a kinematic rigidbody, a box collider and the ready flag. With
 * DoNot_Init the object only gets a trigger collider and waits for activateGoldCoin, which
 * VehicleManager sends by message to objects tagged gold_coin, to roll and arm it. A player
 * entering the trigger raises the matching pickup event once, tweens the prefab up, then spawns a
 * tinted pickup effect and destroys the prefab.
 */
using UnityEngine;
using Holoville.HOTween;


public class GameResourceManager : MonoBehaviour {

	/// <summary>
	/// When false the roll in testOurLuck is skipped, so nothing spawns, _thisResource stays
	/// NOTHING and OnTriggerEnter ignores the player.
	/// </summary>
	bool IS_CreatResources = true;//edit this part to generate or not a prefabObject

	string defaultPath = @"game_resources";
	string gold_coin_name = @"/gold_coin";
	string wood_name = @"/wood";
	string diamond_name = @"/diamond";

	string[] resourcesPrefab;
	string loadingPath = string.Empty;
	
	float _yOffset;

	int Gold_Chance = 57;
	int Wood_chance = 47;
	int Diamond_chance = 27;

	Color _fxColor = Color.blue;

	GAME_RESOURCE _thisResource = GAME_RESOURCE.NOTHING;


	GameObject CurrentResource;
	/// <summary>
	/// Set by testOurLuck; in the normal Start path it decides whether the pickup gets its
	/// rigidbody, collider and ready flag.
	/// </summary>
	bool _WE_HAVE_A_PREFAB;

	public bool Is_PWR_COIN;
	public bool DoNot_Init;
	/// <summary>
	/// Gates collection in OnTriggerEnter; set by Start after a successful roll or by
	/// activateGoldCoin.
	/// </summary>
	bool goldcoin_isReady;

	GameObject _fxPrefab;
	ParticleSystem _fxParticleSys;

	bool _is_collected = false;

	void Start () {

		resourcesPrefab = new string[3] { gold_coin_name, wood_name, diamond_name };

		if (!DoNot_Init) {
			if (IS_CreatResources) {
				testOurLuck ();
			}

			if (_WE_HAVE_A_PREFAB) {
				gameObject.AddComponent<Rigidbody> ();
				gameObject.rigidbody.isKinematic = true;
				BoxCollider _boxCollider = gameObject.AddComponent<BoxCollider> ();
				_boxCollider.size = new Vector3 (27, 40f, 27);
				_boxCollider.center = new Vector3 (0, 25f, 0);

				goldcoin_isReady = true;
			}
		} else {
			gameObject.AddComponent<Rigidbody> ();
			gameObject.rigidbody.isKinematic = true;
			BoxCollider _boxCollider = gameObject.AddComponent<BoxCollider> ();
			_boxCollider.size = new Vector3 (27, 40f, 27);
			_boxCollider.center = new Vector3 (0, 25f, 0);
			_boxCollider.isTrigger = true;
		}
	}

	void activateGoldCoin(){

		// Rolls at most once: the ready flag is set even when the roll spawns nothing, so later
		// calls do nothing.
		if(!goldcoin_isReady){
			if (IS_CreatResources) {
				testOurLuck ();
			}
			goldcoin_isReady = true;
		}
	}

	void createPickFX ()
	{
		
		// Diamond and gold coin get their own tint; any other resource keeps the default blue.
		if (_thisResource == GAME_RESOURCE.DIAMOND) {
			_fxColor = new Color32 (56,189,255,255);
		}else if (_thisResource == GAME_RESOURCE.GOLD_COIN) {
			_fxColor = new Color32(252,255,56,255);
		}
		
		// The effect appears 60 units above this object and is parented to it so it follows the
		// object.
		_fxPrefab = Instantiate (Resources.Load (defaultPath+"/pickUp_GoldCoinfx", typeof(GameObject)), new Vector3 (transform.position.x, transform.position.y + 60, transform.position.z), Quaternion.identity)as GameObject;

		_fxParticleSys = _fxPrefab.transform.GetComponentInChildren<ParticleSystem>();
		_fxParticleSys.startColor = _fxColor;
		_fxParticleSys.Play();

		_fxPrefab.transform.parent = gameObject.transform;
	}

	void testOurLuck(){
		if(!Is_PWR_COIN){//if it's not a quickTime event then it's a normal coin gold or wood

			// Random.Range with ints excludes the upper bound, so luckyTest is 1 to 100 and values
			// up to 58 win: a 58 in 100 chance, e.g. 40 spawns a coin and 75 spawns nothing.
			int luckyTest = Random.Range (1, 101);
			if (luckyTest <= Gold_Chance + 1) {
				loadingPath = gold_coin_name;
				_yOffset = -3;
				
				_WE_HAVE_A_PREFAB = true;
				_thisResource = GAME_RESOURCE.GOLD_COIN;
			}else{
				_WE_HAVE_A_PREFAB = false;
			}
		}else{
			// A power coin skips the roll and always becomes a gold coin.
			loadingPath = gold_coin_name;
			_yOffset = -3;
			
			_WE_HAVE_A_PREFAB = true;
			_thisResource = GAME_RESOURCE.GOLD_COIN;
		}

		
		if (_WE_HAVE_A_PREFAB) {
			createPrefab ();
		}
	}


	void createPrefab ()
	{
		
		CurrentResource = Instantiate (Resources.Load (defaultPath + loadingPath, typeof(GameObject)), new Vector3 (transform.position.x, transform.position.y + _yOffset, transform.position.z), Quaternion.identity)as GameObject;
		
		CurrentResource.transform.parent = gameObject.transform;
	}

	void resourcePickUp ()
	{
		// Lifts the prefab 60 units over 0.4 s; only when the tween completes is the pickup effect
		// spawned and the prefab destroyed.
		HOTween.To(CurrentResource.transform, .4f, new TweenParms()
		           .Prop("position", new Vector3(CurrentResource.transform.position.x, CurrentResource.transform.position.y  + 60, CurrentResource.transform.position.z))
		           .Loops(1, LoopType.Yoyo)
		           .Ease(EaseType.EaseOutBack)
		           .OnComplete(delegate () {
			createPickFX();
			Destroy (CurrentResource);
		    }));
	}

	//-------------------------Monobehavior Functions-------------------
		
	void OnTriggerEnter(Collider other){
		if(_thisResource != GAME_RESOURCE.NOTHING){
			if(other.gameObject.tag == "Player" && goldcoin_isReady){
				// _is_collected makes each pickup fire its event and animation only once, even if
				// the player enters the trigger again.
				if(_thisResource == GAME_RESOURCE.GOLD_COIN && !_is_collected){
					
					//sends a message to Player
					CrossingEvents.OnGoldPickUpFunc();
					
					resourcePickUp();

					_is_collected = true;

				}else if(_thisResource == GAME_RESOURCE.WOOD && !_is_collected){
					//sends a message to Player
					CrossingEvents.OnWoodPickUpFunc();
					resourcePickUp();

					_is_collected = true;
				}else if(_thisResource == GAME_RESOURCE.DIAMOND && !_is_collected){
					//sends a message to Player
					CrossingEvents.OnDiamondPickUpFunc();
					resourcePickUp();

					_is_collected = true;
				}
			}
		}
	}
}
