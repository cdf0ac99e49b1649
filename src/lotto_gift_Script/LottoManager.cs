/*
 * Runs a one-screen prize sequence that moves forward on successive taps. A random coloured gift
 * box opens to reveal a gold amount and a card, and the card is slotted into a machine behind two
 * sliding doors. Pulling the handle spins a column of boxes, and the box that a raycast finds
 * becomes a gift that opens to show a still-locked character. Stage progress lives in boolean
 * flags that OnTouchBegin checks in order, while HOTween completion callbacks set the flag for the
 * next stage, so a tap can only advance a stage whose earlier animation has finished. The gold,
 * the unlocked character and the play time are written through GameDataManager when the gift
 * opens, and every sound effect shares one AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LottoManager : MonoBehaviour {

	//sound effects 
	public AudioClip MagicShort01_Clip;
	public AudioClip MagicLong01_Clip;
	public AudioClip Gear_Clip;

	public AudioSource _audioSource;
	[Header("Audio Propeties")]
	public float GearMaxPitch =1.7f;
	public float GearMinPitch =0.7f;
	/// <summary>
	/// Read from GameDataManager in Start; when false the play helpers leave the AudioSource alone,
	/// though the pitch ramp in the spin coroutine still runs.
	/// </summary>
	private bool _is_SoundFX_On = true;

	/// <summary>
	/// Set on the first spin-up step so the gear clip is started once; later steps only raise its
	/// pitch.
	/// </summary>
	private bool Is_GearSound = false;
	private bool Is_ShortMagicSound = false;
	private bool Is_LongMagicSound = false;

	/// <summary>
	/// The handle can be pulled once. The final gift becomes ready after it is instantiated and is
	/// opened by the next tap.
	/// </summary>
	private bool isHandlePulled =false;
	private bool isGiftReadyToBeOpened = false;
	private bool isGiftOpened = false;
	
	public GameObject _handle;
	
	/// <summary>
	/// Every descendant of the "gc" container named "Box", sorted top to bottom by world y when
	/// collected in Start.
	/// </summary>
	private List<Transform> GiftBox_list;
	private GameObject giftContainer;
	
	/// <summary>
	/// Spin phase flags read by moveBoxesVerticallyAnim: speed-up alone accelerates, speed-down
	/// alone decelerates, and _isAnimating gates both.
	/// </summary>
	private bool _giftAnim_speedUp = false;
	private bool _giftAnim_speedDown = false;
	private bool _isAnimating = false;
	/// <summary>
	/// Keeps the prize from being chosen again once the speed has bottomed out.
	/// </summary>
	bool foundFinalGift = false;
	
	/// <summary>
	/// Current spin speed in world units per second. It moves the container down while positive and
	/// up while negative, since the slowdown can push it below zero toward animatinMinSpeed.
	/// </summary>
	float start_animatinSpeed = 1f;
	[Header("Lotto Anim Properties")]
	public float lottoOverallTime =3.2f;
	public float SlowDownRatio =0.78f;
	public float SpeedUpRatio =0.44f;
	public float animatinMaxSpeed = 162f;
	public float animatinMinSpeed = -2f;
	
	private Transform _currentPrizeGift;
	
	//---------
	private Ray _rayLeftArrow;
	private RaycastHit _prizeHit;
	private Transform _leftArrow;
	bool richedSpeedClimax =false;
	
	
	[Header("NGUI Items")]
	public GameObject _NGUI_yellowSprite;
	public GameObject _NGUI_GlowSunSprite;
	public GameObject _NGUI_PlayButton;
	public GameObject _NGUI_Character_NameLabel;
	private bool characterISReady =false;
	
	private ParticleSystem Celeb_FX01;
	[Header("Genetic FX")]
	public ParticleSystem Celeb_FX02;
	public ParticleSystem Exploding_FX;
	
	//gift prefab
	public GameObject GiftWithDoorPrefab;
	public GameObject finalGiftObj;
	private Transform gift_door_tr;
	private Transform gift_bottom_tr;
	
	//character
	private Transform gift_charSpawner;
	private GameObject Character_gifted;
	private Transform Character_gifted_child;
	private string gift_char_path;
	private string gift_charName;
	
	private Camera _CameraMaskOverNGUI;
	private GameObject SceneObjectContainer;
	private GameDataManager _gameDataManager ;


	[Header("List Of Gift Boxes")]
	public List<GameObject> ColorGiftBoxes_list;
	GameObject ColorGift_G;
	Transform ColorGift_Tr;
	Transform ColorGift_Top;
	Transform ColorGift_Body;

	bool _canOpenColorGiftBox =false;
	bool _isColorGiftBoxTouched =false;
	bool _isColorGiftBox_Opened =false;

	[Header("Gold Coin NGUI")]
	public UIWidget GoldContainer;
	public ParticleSystem GoldCoin_FX;
	UILabel Gold_UILabel;
	/// <summary>
	/// One of these is picked at random in showGoldCoin_Lotto and saved as the gold won when the
	/// gift opens.
	/// </summary>
	int[] _goldPrizes = {500,400,450,350,375,425};
	private int amountOfGoldCoin_won = 0;



	[Header("LOTTO Card")]
	public Transform Lotto_Card;

	[Header("LOTTO Doors")]
	public Transform DoorContainer ;

	bool _isLottoCard_Touched = false;
	bool _isLottoCard_In = false;
	bool _is_touched = false;
	bool ready = false;

	Transform leftDoor_tr;
	Transform rightDoor_tr;

	Vector3 leftDoor_start;
	Vector3 rightDoor_start;

	string test = "nothing";



	
	/// <summary>
	/// Records each door's scene position as its closed spot and pushes the doors 30 units outward,
	/// so the scene starts open, matching doors_OPEN = true.
	/// </summary>
	void Awake(){
		leftDoor_tr = DoorContainer.FindChild("left_door");
		leftDoor_start = leftDoor_tr.localPosition;
		leftDoor_tr.localPosition = leftDoor_start + (Vector3.left * 30);
		
		rightDoor_tr = DoorContainer.FindChild("right_door");
		rightDoor_start = rightDoor_tr.localPosition;
		rightDoor_tr.localPosition = rightDoor_start - (Vector3.left * 30);
	}



	// Use this for initialization
	void Start () {
		// Each of these lookups needs the tagged or named object to be in the scene when Start
		// runs.
		giftContainer = GameObject.FindGameObjectWithTag("gc");
		_leftArrow = GameObject.FindGameObjectWithTag("arrow").GetComponent<Transform>();
		Celeb_FX01 = GameObject.Find("celeb_red_yellow_fx").GetComponent<ParticleSystem>();
		SceneObjectContainer = GameObject.Find("SceneObjects_container");
		_CameraMaskOverNGUI = GameObject.Find("CameraMaskOverNGUI").GetComponent<Camera>();

		_audioSource = gameObject.GetComponent<AudioSource>();
		_prizeHit = new RaycastHit();
		

		// Must be created before getRandomCharacter, which asks it for each character's unlock
		// state.
		_gameDataManager = new GameDataManager();
		_is_SoundFX_On = _gameDataManager.GetAllGameAudioSetting();
		
		GiftBox_list = new List<Transform>();

		// Ordering by negative y lists the highest boxes first.
		foreach( Transform _tr in giftContainer.GetComponentsInChildren<Transform>().OrderBy(_tr => -_tr.position.y)){
			if(_tr.gameObject.name =="Box"){
				GiftBox_list.Add(_tr);
			}
		}


		gift_char_path = getRandomCharacter();
		
		// With _currentPrizeGift still null, this hides every box and the scene container until
		// the card is slotted in.
		TurnOffSceneExtraItems();
		
		create_GiftBox();
		// Update ignores all input until this is set.
		ready = true;
	} 

	//create random color gift box
	void create_GiftBox(){
		// Spawns a copy of a random prefab at that prefab's own position. Over 2 s it then turns
		// to 120° on y, grows from 0.85 to full scale and shifts 1 unit left, and only then can a
		// tap open it.
		int rand_index = Random.Range(0,ColorGiftBoxes_list.Count);
		ColorGift_G = GameObject.Instantiate(ColorGiftBoxes_list[rand_index],ColorGiftBoxes_list[rand_index].transform.position,Quaternion.identity) as GameObject;
		ColorGift_Tr = ColorGift_G.transform;
		ColorGift_Tr.localScale = new Vector3(0.85f,0.85f,0.85f);
		ColorGift_Top = ColorGift_Tr.FindChild("gift_box_top").transform;
		ColorGift_Body = ColorGift_Tr.FindChild("gift_box").transform;

		Gold_UILabel = GoldContainer.transform.FindChild("Gold_Label").GetComponent<UILabel>();

		Vector3 _tempVec3 = new Vector3 (0,120,0);

		HOTween.To(ColorGift_Tr,2f, new TweenParms().Prop("rotation",Quaternion.Euler(_tempVec3))
		           .Prop("localScale",Vector3.one)
		           .Prop("position",new Vector3(ColorGift_Tr.position.x-1f,ColorGift_Tr.position.y,ColorGift_Tr.position.z))
		           .Delay(0.1f)
		           .OnComplete(delegate(){
			_canOpenColorGiftBox =true;
		}));

		
	   
	}

	//animate b_afore opening the gift with the Door opening
	void openColorGiftBox(){
		// OnTouchBegin calls this on every tap while _canOpenColorGiftBox stays true, so this
		// guard starts the opening only once.
		if(!_isColorGiftBoxTouched){
			_isColorGiftBoxTouched = true;
			

		// Six 0.06 s yoyo loops shake the box. Then the lid rises 2 units and the body sinks 1.4
		// units, and the body's completion reveals the gold prize.
		HOTween.To(ColorGift_Tr,0.06f, new TweenParms()
		           .Prop("position",ColorGift_Tr.position+Vector3.up*0.3f+Vector3.left*0.3f)
		           .Delay(0.01f).Loops(6, LoopType.Yoyo).Ease(EaseType.EaseInOutBounce)
		           .OnComplete(delegate(){

						playShortMagicAduio();

						HOTween.To(ColorGift_Top,2f, new TweenParms().Prop("localPosition",ColorGift_Top.localPosition+Vector3.up*2f)
						           .Delay(0.5f));

						HOTween.To(ColorGift_Body,2f, new TweenParms().Prop("localPosition",ColorGift_Body.localPosition+Vector3.down*1.4f)
						           .Delay(0.51f).OnComplete(delegate(){

									playLongMagicAduio();

									showGoldCoin_Lotto();
						
									}));
					}));
		}
	}
	void showGoldCoin_Lotto(){
		// Picks and shows the gold prize with its coin effect, then bounces the card 4 units
		// toward the camera on z. When that ends, the next tap may slot the card, and the card
		// pulses between scale 1 and 1.1 under the id lotto_cardAnim until putLottoCardIn_step01
		// stops it.
		int rand_index = Random.Range (0,_goldPrizes.Length);
		amountOfGoldCoin_won = _goldPrizes[rand_index];
		Gold_UILabel.text = _goldPrizes[rand_index].ToString();
		GoldCoin_FX.gameObject.SetActive(true);
		GoldCoin_FX.Play();
		GoldContainer.gameObject.SetActive(true);
		GoldContainer.alpha = 1f;

		Lotto_Card.gameObject.SetActive(true);

		HOTween.To(Lotto_Card,1f, new TweenParms().Prop("localScale",Vector3.one)
		           			     .Prop("position",Lotto_Card.position+new Vector3(0,0,-4f))
		           			     .Delay(0.01f).Ease(EaseType.EaseInOutBounce)
		           			     .OnComplete(delegate(){
										_isColorGiftBox_Opened = true;

						HOTween.To(Lotto_Card,0.5f,new TweenParms().Prop("localScale",new Vector3(1.1f,1.1f,1.1f))
						           .Loops(-1, LoopType.Yoyo).Id("lotto_cardAnim").Ease(EaseType.EaseInOutSine));
									}));
	}

	//anianimate the Lotto Doors open and close
	private void animateLottoDoor(bool open, float animT, float _delay, System.Action _toDo){
		// Slides both doors either to the open spot, 30 units outward from the recorded start, or
		// back to the start, and only when doors_OPEN differs from the request. If the doors are
		// already in that state nothing moves and _toDo is not called. The left door's tween lasts
		// 0.01 s longer than the right one's, so its completion, which updates doors_OPEN and runs
		// _toDo, comes after both doors have landed.
		DoorContainer.gameObject.SetActive(true);
		bool _startAnim = false;
		Vector3 _toVec3 = Vector3.zero;
		Vector3 _toVec3_02 = Vector3.zero;

		if(open && !doors_OPEN){
			_startAnim =true;
			_toVec3 = leftDoor_start+(Vector3.left * 30);
			_toVec3_02 = rightDoor_start-(Vector3.left * 30);

		}else if(!open && doors_OPEN){
			_startAnim =true;
			_toVec3 = leftDoor_start;
			_toVec3_02 = rightDoor_start;
		}

		if(_startAnim){
			HOTween.To(leftDoor_tr,animT+0.01f, new TweenParms().Prop("localPosition",_toVec3)
				.Delay(_delay).OnComplete(delegate(){
					doors_OPEN = open;
					
					_toDo();
				}));
			
			HOTween.To(rightDoor_tr,animT, new TweenParms()
			           .Delay(_delay)
			           .Prop("localPosition",_toVec3_02));
		}

	}

	/// <summary>
	/// Starts true because Awake leaves the doors open.
	/// </summary>
	bool doors_OPEN = true;
	//put the lotto card IN it's position
	void putLottoCardIn_step01(){
		// Set at once so a second tap cannot restart this sequence; the card only counts as in
		// after the final tween.
		_isLottoCard_Touched = true;

		// Third step: puts the card's objects back on the Default layer and flies the card into
		// the slot at (7.2, -1.19, -2.91), at 0.4 scale and turned 90° on y. After that, the next
		// tap pulls the handle.
		System.Action _a02 = delegate(){
			Transform[] _childs = Lotto_Card.GetComponentsInChildren<Transform>();
			foreach(Transform _tr in _childs){
				_tr.gameObject.layer = LayerMask.NameToLayer("Default");
			}

			HOTween.To(Lotto_Card,0.56f, new TweenParms().Prop("localRotation",Quaternion.Euler(new Vector3(0,90,0)))
			           .Prop("position",new Vector3(7.2f,-1.19f,-2.91f))
			           .Prop("localScale",Vector3.one*0.4f)
			           .OnComplete(delegate(){
			           _isLottoCard_In = true;
			}));
		};

		// Second step, run once the doors are shut. It hides the gold and gift box behind them,
		// brings back the machine and the other boxes, and stops the card's pulse. It then reopens
		// the doors after 0.7 s and runs _a02.
		System.Action _a01 = delegate(){
			GoldContainer.gameObject.SetActive(false);
			GoldCoin_FX.gameObject.SetActive(false);
			
			ColorGift_G.SetActive(false);
			
			_NGUI_yellowSprite.SetActive(false);
			TurnOnSceneExtraItems();
			HOTween.Complete("lotto_cardAnim");
			HOTween.Kill("lotto_cardAnim");
			
			animateLottoDoor(true, 0.5f, 0.7f, _a02);
			
		};
		
		//close the doors
		animateLottoDoor(false,0.5f,0.1f, _a01);
		
	}


	/// <summary>
	/// Posts a local notification through NativeToolkit under the fixed id 361.
	/// </summary>
	private void SendFuture_Notification() {
		int ID = 361;
		NativeToolkit.ShowLocalNotification("Get Your Gift", "Your Free Gift & LOTTO are HERE!", ID, "ic_notification");
	}
	
	
	// Update is called once per frame
	void Update () {
		if(ready){	
			// Input is read only after Start has set ready.
			lottoTouchUpdate();
		}
	}//end of update

	void OnTouchBegin(){
		// Every stage is checked on each tap, so one tap can act on more than one. Stages that
		// already ran are kept from repeating by their own guards or by the flag tests here.
		if(_canOpenColorGiftBox){
			openColorGiftBox();
		}
		
		if(_isColorGiftBox_Opened && !_isLottoCard_Touched){
			putLottoCardIn_step01();
		}
		if(_isLottoCard_In ){
			pullHandle();
		}
		
		touchGift();
	}

	void pullHandle(){
		// Pushes the card 3 units forward from its slot and hides it, turns off looping on
		// Celeb_FX02 and rotates the handle to 55° on x. The spin starts 0.1 s after the handle
		// stops.
		if(!isHandlePulled){
			HOTween.To(Lotto_Card,0.56f, new TweenParms().Prop("position",new Vector3(7.2f,-1.19f,-2.91f)+(Vector3.forward*3f))
				.OnComplete(delegate(){
					Lotto_Card.gameObject.SetActive(false);
				}));
			
			Celeb_FX02.loop = false;
			isHandlePulled =true;
			
			HOTween.To(_handle.transform,0.56f, new TweenParms().Prop("localRotation",Quaternion.Euler(new Vector3(55f,0,0)))
				.OnComplete(delegate(){
					test = "Handle pull02";
					Invoke("startLottoAnimBoxes",0.1f);
				}));
		}
	}

	
	//ths finale or winnin prize betw two left most prize boxes
	private Transform FindWinningPrize(){
		// Casts a ray from the arrow along its local right axis and returns the transform of the
		// first collider hit, or null if nothing is hit.
		Transform _temp = null;
		_rayLeftArrow = new Ray(_leftArrow.position,_leftArrow.right);
		
		
		if(Physics.Raycast(_rayLeftArrow,out _prizeHit)){
			_temp = _prizeHit.collider.transform;
		}
		
		return _temp;
	}
	
	
	/// <summary>
	/// Runs once per fixed step for the whole spin, moving the container by speed × Time.deltaTime
	/// each step. While slowing, the gear pitch only starts to fall once the speed is under 40.
	/// When the speed reaches animatinMinSpeed, the prize is chosen once, which also stops this
	/// coroutine.
	/// </summary>
	private IEnumerator moveBoxesVerticallyAnim(){
		while(true){
			if(_isAnimating){
				if(_giftAnim_speedUp && !_giftAnim_speedDown){
					if(start_animatinSpeed<animatinMaxSpeed){
						start_animatinSpeed +=SpeedUpRatio;
					}
					if(!Is_GearSound){
						Is_GearSound = true;
						playGearAduio();
					}else if(_audioSource.pitch < GearMaxPitch){
						_audioSource.pitch +=0.01f;
					}
					
					giftContainer.transform.position -= Vector3.up*Time.deltaTime*start_animatinSpeed;
				}else if(!_giftAnim_speedUp && _giftAnim_speedDown){
					if(start_animatinSpeed <40){
						if(_audioSource.pitch > GearMinPitch){
							_audioSource.pitch -=0.01f;
						}else if(_audioSource.pitch <= GearMinPitch){
							_audioSource.Stop();
						}
					}
					if(start_animatinSpeed > animatinMinSpeed){
						start_animatinSpeed -=SlowDownRatio;
					}else if(start_animatinSpeed <= animatinMinSpeed && !foundFinalGift){
						_audioSource.Stop();
						foundFinalGift = true;
						ChooseAndRotatePrize();
					}
					
					giftContainer.transform.position -= Vector3.up*Time.deltaTime*start_animatinSpeed;
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	private void startLottoAnimBoxes(){
		// Called by Invoke from pullHandle. Starting the coroutine by name lets
		// ChooseAndRotatePrize stop it by the same name, and the slowdown is scheduled
		// lottoOverallTime seconds later.
		_isAnimating = true;
		_giftAnim_speedUp = true;
		StartCoroutine("moveBoxesVerticallyAnim");
		Invoke("slowDownLottoAnim",lottoOverallTime);
	}
	
	void slowDownLottoAnim(){
		// Switches the running coroutine from accelerating to decelerating.
		_isAnimating = true;
		_giftAnim_speedUp = false;
		_giftAnim_speedDown = true;
	}
	
	
	//put the prize in the final spot and rotate
	private void ChooseAndRotatePrize(){
		
		// Stops the spin and takes the box under the arrow ray as the prize; if nothing is hit,
		// only the yellow sprite appears. Otherwise the other boxes are parented to the prize so
		// they move with it as it snaps to y = 1.894699, and are then returned to the container.
		// Next the prize moves 5 units back while turning 180° on y and plays the celebration.
		// Finally it grows to scale 20 at a fixed spot and is swapped for the openable gift.
		_isAnimating = false;
		StopCoroutine("moveBoxesVerticallyAnim");
		
		_currentPrizeGift = FindWinningPrize();
		_NGUI_yellowSprite.SetActive(true);
		
		if(_currentPrizeGift != null){
			_currentPrizeGift.gameObject.layer = LayerMask.NameToLayer("world");
			_currentPrizeGift.parent = null;
			foreach(Transform _tr in GiftBox_list){
				if(_tr !=_currentPrizeGift){
					_tr.parent =_currentPrizeGift;
				}
			}
			
			//move 
			HOTween.To(_currentPrizeGift,0.3f, new TweenParms().Prop("position",new Vector3(_currentPrizeGift.position.x,1.894699f,_currentPrizeGift.position.z))
				.Delay(0.02f).OnComplete(delegate(){
					
					
					playLongMagicAduio();
					
					foreach(Transform _tr in GiftBox_list){
						if(_tr !=_currentPrizeGift){
							_tr.parent =null;
							_tr.parent =giftContainer.transform;
						}
					}
					
					
					HOTween.To(_currentPrizeGift,2f, new TweenParms().Prop("position",(_currentPrizeGift.position+(5f*Vector3.back)))
						.Prop("rotation",new Vector3(_currentPrizeGift.eulerAngles.x,_currentPrizeGift.eulerAngles.y+180f,_currentPrizeGift.eulerAngles.z))
						.Delay(0.02f).OnComplete(delegate(){
							
							
							Celeb_FX01.Play();
							
							HOTween.To(_currentPrizeGift,2f, new TweenParms().Prop("position",new Vector3(2.259052f,3.141462f,-7.197662f))
							           .Prop("localScale",new Vector3(20f,20f,20f))
							           .Delay(0.02f).OnComplete(delegate(){

										//make the before original prize disapear and put the mystry box to the prize container 
										makePrizeReadyToBeOpened(_currentPrizeGift);
							}));
						}));		
					
				}));		
			

		}
		
	}
	
	//turn off the extra boxes that are near the prize
	public void TurnOffSceneExtraItems(){
		// Before a prize exists _currentPrizeGift is null, so every box is hidden; afterwards the
		// prize is left as it is.
		foreach(Transform _tr in GiftBox_list){
			if(_tr !=_currentPrizeGift){
				_tr.gameObject.SetActive(false);
			}
		}
		SceneObjectContainer.SetActive(false);
	}
	public void TurnOnSceneExtraItems(){
		// Reverses TurnOffSceneExtraItems, showing the container first.
		SceneObjectContainer.SetActive(true);
		foreach(Transform _tr in GiftBox_list){
			if(_tr !=_currentPrizeGift){
				_tr.gameObject.SetActive(true);
			}
		}
	}
	
	//prize ready
	private void makePrizeReadyToBeOpened(Transform _tr){
		// Hides the spun box and puts the door gift prefab in its place with the same rotation and
		// scale, 1.968503 units lower on y (3.141462 down to 1.172959). It then loads the chosen
		// character from Resources at "GameHeros" + gift_char_path, such as
		// GameHeros/setHero01/sheep for the fallback, at the gift's spawner.
		_tr.gameObject.SetActive(false);
		//instantiate the real picked gift with the door and mystry
		finalGiftObj = GameObject.Instantiate(GiftWithDoorPrefab,new Vector3(2.259051f,1.172959f,-7.197662f),_tr.rotation) as GameObject;
		finalGiftObj.layer = LayerMask.NameToLayer("world");
		finalGiftObj.transform.localScale = _tr.localScale;
		
		//create the picked character
		gift_charSpawner = finalGiftObj.transform.FindChild("CharacterGiftSpawner");
		Character_gifted = GameObject.Instantiate(Resources.Load("GameHeros"+gift_char_path),gift_charSpawner.position,Quaternion.identity) as GameObject;

		// Moves every part of the character to the world layer. The name and transform used by the
		// final animation come from the last part in this list that carries a
		// PlayerPrefabDataHolder.
		Transform[] _trs = Character_gifted.GetComponentsInChildren<Transform>();
		foreach(Transform _x in _trs){
			_x.gameObject.layer = LayerMask.NameToLayer("world");
			if(_x.GetComponent<PlayerPrefabDataHolder>()!=null){
				gift_charName = _x.GetComponent<PlayerPrefabDataHolder>().Name;
				Character_gifted_child =_x;
			}
		}
		
		// Sized to 80% of the spawner's local scale.
		Character_gifted.transform.localScale = gift_charSpawner.localScale *0.8f;
		Character_gifted.transform.parent = null;
		
		// Lets the next tap reach shakeAndBake through touchGift.
		isGiftReadyToBeOpened = true;
	}
	
	//open the gift and make loot fly out
	private void touchGift(){ 
		// isGiftOpened is set before the work, so later taps are ignored.
		if(isGiftReadyToBeOpened && !isGiftOpened){
			isGiftOpened = true;
			
			if(finalGiftObj != null){
					
				shakeAndBake();
				
			}//end outer if
		}
	}
	
	/// <summary>
	/// Spins the transform about its local z at 40° per second, looping until this component's
	/// coroutines stop.
	/// </summary>
	private IEnumerator rotateObject(Transform _tr){
		while(true){
			_tr.Rotate(Vector3.forward*Time.deltaTime*40f);
			yield return new WaitForEndOfFrame();
		}
	}

	//gift explode
	private void shakeAndBake(){

		// The prize is saved before any animation plays: the play time for the character, the gold
		// won, and the unlock and selection of that character, followed by the notification.
		_gameDataManager.SetLottoPlay_DateTime(gift_char_path);

		Debug.Log("Gold : "+amountOfGoldCoin_won);
		_gameDataManager.SetGameGold(amountOfGoldCoin_won);
		_gameDataManager.UnlockACharacter(gift_char_path);
		_gameDataManager.SetSelectCurrentCharacter(gift_char_path);
		SendFuture_Notification();

			//values ( position, delay, scale)
		Vector3 _shakeVec3 = Vector3.up*0.3f+Vector3.left*0.5f;
		// Shakes the gift for 2.25 s toward an offset of 0.3 up and 0.5 left.
		HOTween.Shake(finalGiftObj.transform,2.25f,new TweenParms()
		              .Prop("position",finalGiftObj.transform.position+_shakeVec3)
		              .OnComplete(delegate(){

								playShortMagicAduio();
									
									
									 //cache gift
									gift_door_tr = finalGiftObj.transform.FindChild("door");
									
									// Detaching the door and spawner lets the door fly up 5.5
									// units while the gift body drops 5.5. Both tweens carry the
									// id gift_lotto_anim, and the body's tween hands over to
									// doFinalCharacterAnim.
									gift_charSpawner.parent = null;
									gift_door_tr.parent = null;
									
									gift_bottom_tr = finalGiftObj.transform;
									
									Exploding_FX.loop =false;
									Exploding_FX.Play();
									
									HOTween.To(gift_door_tr,0.75f, new TweenParms()
		           								.Prop("position",gift_door_tr.position+Vector3.up*5.5f)
								           		.Delay(0.005f).Ease(EaseType.EaseInOutBounce).Loops(1, LoopType.Yoyo).Id("gift_lotto_anim"));
									
									
									HOTween.To(gift_bottom_tr,0.75f, new TweenParms()
		           			           			.Prop("position",gift_bottom_tr.position-Vector3.up*5.5f).Delay(0.01f).Ease(EaseType.EaseInOutBounce)
		                      					.Id("gift_lotto_anim")
		                      					.Loops(1, LoopType.Yoyo).OnComplete(doFinalCharacterAnim));
									
									
				}), 0.12f, 0.1f);


	}

//get a random character that is still locked
	private string getRandomCharacter(){
	
		// Fallback used when every lotto character is already unlocked; otherwise a random locked
		// path from NGUI_CharacterItemS.Lotto_ChArrayList_Path is returned.
		string _toReturn = "/setHero01/sheep";
		List<string> _canReturnList = new List<string>();
		foreach( string _str in NGUI_CharacterItemS.Lotto_ChArrayList_Path){
			if(!_gameDataManager.getThisCharacterUnlockedState(_str)){
				_canReturnList.Add(_str);
			}else{
				continue;
			}
		}
		if(_canReturnList.Count >0){
			int rand_index = Random.Range(0,_canReturnList.Count);
			_toReturn = _canReturnList[rand_index];
		}
		return _toReturn;
	}
	
	//showing of the character NGUI with background animation and the character inside
	private void doFinalCharacterAnim(){
		
		//show the animated sun and glow light
		_NGUI_GlowSunSprite.gameObject.SetActive(true);
		
		//change the Label
		//show the label
		_NGUI_Character_NameLabel.SetActive(true);
		// Shows the character's name, then flies the character part to the centre of the mask
		// camera's view at 1.7× its scale. When that ends, it shows the play button and starts the
		// character spinning.
		UILabel _tempLabel = _NGUI_Character_NameLabel.GetComponent<UILabel>();
		_tempLabel.text = gift_charName;
		
		//scale the character up to fit in the screen
		if(Character_gifted_child.gameObject !=null){
			
			// Viewport (0.5, 0.5) is the screen centre; the z of 0.5 is the distance in front of
			// the camera.
			Vector3 _viewPortCenter = _CameraMaskOverNGUI.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));

			HOTween.To(Character_gifted_child,2f,new TweenParms()
			           .Prop("position",_viewPortCenter)
			           .Prop("localScale",Character_gifted_child.localScale *1.7f)
			           .Delay(0.005f).Ease(EaseType.EaseOutSine).Loops(1, LoopType.Yoyo)
			           .OnComplete(delegate(){
				
				_NGUI_PlayButton.SetActive(true);
				StartCoroutine(rotateObject(Character_gifted_child));

			}));
		}
		
		// Ends the opening tweens by id before new ones reuse it. The door then rises 6.5 more
		// units and the body drops 6.5 more over 3 s.
		HOTween.Complete("gift_lotto_anim");
		HOTween.Kill("gift_lotto_anim");
		//move top
		HOTween.To(gift_door_tr,3f, new TweenParms()
		           .Prop("position",gift_door_tr.position+Vector3.up*6.5f)
		           .Delay(0.005f).Ease(EaseType.Linear).Loops(1, LoopType.Yoyo)
		           .Id("gift_lotto_anim"));
		
		//move bottom
		HOTween.To(gift_bottom_tr,3f, new TweenParms()
		           .Prop("position",gift_bottom_tr.position-Vector3.up*6.5f)
		           .Delay(0.005f).Ease(EaseType.Linear).Loops(1, LoopType.Yoyo)
		           .Id("gift_lotto_anim"));

		
	}//end of the anim
	
	
	/// <summary>
	/// Places hit_endTr one full collider height (2 × extents.y) above the highest box by local y.
	/// Only the first box in that ordering is used.
	/// </summary>
	private void repositionGiftBox(Transform hit_endTr){
		bool _secondHit = false;
		_isAnimating =false;
		
		foreach(Transform _tr in GiftBox_list.OrderBy(_tr => -_tr.localPosition.y)){
			if(!_secondHit){
				_secondHit = true;
				
				hit_endTr.localPosition = new Vector3(_tr.localPosition.x, (_tr.localPosition.y+ (2*_tr.collider.bounds.extents.y)),_tr.localPosition.z);
				
				
				_isAnimating =true;
			
			}else{
				break;
			}
		}
	}
	
	private void SetThisGift_asPrize(Transform prize_tr){
	}
	
	

	/// <summary>
	/// Starts the gear clip as a loop from the low pitch that the spin then raises.
	/// </summary>
	private void playGearAduio(){
		if(_is_SoundFX_On){
			_audioSource.clip = Gear_Clip;
			_audioSource.pitch = GearMinPitch;
			_audioSource.Play();
			_audioSource.loop = true;
		}
	}
	
	private void playLongMagicAduio(){
		// Stops whatever is playing, including the gear loop, and resets the pitch to 1, since the
		// spin may have left it raised.
		if(_is_SoundFX_On){
			_audioSource.Stop();
			_audioSource.clip = MagicLong01_Clip;
			_audioSource.pitch = 1f;
			_audioSource.Play();
			_audioSource.loop = false;
		}
	}
	
	private void playShortMagicAduio(){
		// Same as the long clip: the current sound is stopped and the pitch reset before the short
		// clip plays.
		if(_is_SoundFX_On){
			_audioSource.Stop();
			
			_audioSource.clip = MagicShort01_Clip;
			_audioSource.pitch = 1f;
			_audioSource.Play();
			_audioSource.loop = false;
		}
	}

	public void setPlayButtonReady(){
		if(!characterISReady){characterISReady = true;}
	}

	public void PlayPrizedCharacter(){
		
		// Loads game_scene only after setPlayButtonReady has been called. The flag is cleared
		// first, so the scene is requested once.
		if(characterISReady){
			characterISReady = false;
			
			Application.LoadLevel("game_scene");
		}
	}



	private void lottoTouchUpdate(){
		// In the editor and on the two Windows platforms, the listed keys count as a tap when
		// released, while either mouse button or any key counts when pressed.
		if (Application.isEditor || Application.platform == RuntimePlatform.MetroPlayerX86 || Application.platform == RuntimePlatform.WindowsPlayer) {
			if(!_is_touched){
				if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.S)|| Input.GetKeyUp(KeyCode.DownArrow)
				    ||Input.GetKeyUp(KeyCode.A)|| Input.GetKeyUp(KeyCode.LeftArrow)||Input.GetKeyUp(KeyCode.D)|| Input.GetKeyUp(KeyCode.RightArrow)
				    ||Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.anyKeyDown) {
					
					_is_touched = true;
					OnTouchBegin();			
				}
			}
		}
		
		// Each touch that begins this frame calls OnTouchBegin; touches in other phases call
		// nothing. A keyboard or mouse tap earlier in the same call skips this loop.
		if (Input.touches.Length > 0) {
				
			if (!_is_touched) {
				for (int i = 0; i < Input.touchCount; ++i) {
					if(Input.GetTouch(i).phase == TouchPhase.Began){
						
						_is_touched = true;
						OnTouchBegin();
					}
					else if(Input.GetTouch(i).phase == TouchPhase.Ended) {
						_is_touched = true;
						
					}else if(Input.GetTouch(i).phase == TouchPhase.Canceled) {
						continue;
					}else if(Input.GetTouch(i).phase == TouchPhase.Stationary) {
						continue;
					}else if(Input.GetTouch(i).phase == TouchPhase.Moved) {
					}else{
						continue;
					}
					
					
					
				}
			}
		}//end if 
		// Cleared at the end of every call, so the flag only covers the current frame.
		_is_touched = false;
	}
}
