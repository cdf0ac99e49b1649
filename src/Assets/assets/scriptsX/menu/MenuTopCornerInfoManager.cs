using UnityEngine;
using Holoville.HOTween;

public class MenuTopCornerInfoManager : TouchManagerLogic {
	public Transform PlayButton3D;
	public Transform settingButton3D;
	EasyFontTextMesh _score_scriptEasyFont;
	EasyFontTextMesh _gold_scriptEasyFont;
	public GameObject GoldCoinNum;
	public GameObject BestScoreNum;
	GameDataManager _gameData;
	bool _anim_isOn;
	bool is_aduioOn=true;
	// Use this for initialization
	void Start () {
		// The static flag is cleared each time this menu starts.
		PlayerManagerOpt.LoadLottoCharacter=false;
		//now append the points
		_score_scriptEasyFont=BestScoreNum.GetComponent<EasyFontTextMesh>();
		_gold_scriptEasyFont=GoldCoinNum.GetComponent<EasyFontTextMesh>();
		_gameData=new GameDataManager();
		// "{0:00}" pads to at least two digits: 7 shows as "07" and 123 as "123".
		_score_scriptEasyFont.Text=string.Format ("{0:00}", _gameData.GetGameScore());
		_gold_scriptEasyFont.Text=string.Format("{0:00}", _gameData.GetGameGold());
		//fire methods on 3 events
		CrossingEvents.OnStartMenuPlayButton +=OnStartMenuPlayButton;
		CrossingEvents.OnStartMenuSettingButton +=OnStartMenuSettingButton;
		CrossingEvents.OnStartMenuCharacterSelectionButton +=OnStartMenuCharacterSelectionButton;
	}
	//********************************/
	void OnDisable(){
		CrossingEvents.OnStartMenuPlayButton -=OnStartMenuPlayButton;
		CrossingEvents.OnStartMenuSettingButton -=OnStartMenuSettingButton;
		CrossingEvents.OnStartMenuCharacterSelectionButton -=OnStartMenuCharacterSelectionButton;
	}
	/// <summary>
	/// One full 360 turn on y. The action runs only after the tween completes, and _anim_isOn is
	/// cleared after it.
	/// </summary>
	void turnBTN(Transform _tr,System.Action _actionToDo){
		HOTween.To(_tr,0.5f,new TweenParms().
		           Prop("eulerAngles",new Vector3(_tr.eulerAngles.x,_tr.eulerAngles.y+360f,_tr.eulerAngles.z))
		           .Loops(1,LoopType.Yoyo).Id("btn_rotating")
		           .Ease(EaseType.EaseInOutBack)
		           .OnComplete(()=>{
			//once the animation is done, create the play panel
			_actionToDo();
			_anim_isOn=false;
		}));		
	}
	void OnStartMenuPlayButton(){
		// A press is dropped while a spin is still running.
		if(!_anim_isOn){
			_anim_isOn=true;
			// we know the screen will never disappear,
			//since we are pretty well aware of the ViewPortPoints. hence all we need is, the
			//start canvas panel to be activated after this rotation of this object
			System.Action _actionToDo=()=>{
				Application.LoadLevel("game_scene");
			};
			turnBTN(PlayButton3D,_actionToDo);
		}
	}
	void OnStartMenuSettingButton(){
		if(!_anim_isOn){
			_anim_isOn=true;
			// Audio toggles at press time, before the spin starts.
			is_aduioOn=!is_aduioOn;
			// we know the screen will never disappear,
			//since we are pretty well aware of the ViewPortPoints. hence all we need is, the
			//start canvas panel to be activated after this rotation of this object
			System.Action _actionToDo=()=>{
				Debug.Log ("Load Setting");
			};
			turnBTN(settingButton3D,_actionToDo);
		}
	}
	void OnStartMenuCharacterSelectionButton(){
		if(!_anim_isOn){
			_anim_isOn=true;
			System.Action _actionToDo=()=>{
				Application.LoadLevel("character_selection");
			};
			// No spin here. The level loads at once, so _anim_isOn is left set.
			_actionToDo();
		}
	}
}
