/*
 * Shows one world in a selection table. When neither the market nor the settings panel is open, a
 * press raises OnWorldItemPressed with the world's name and gold price, and every item receives
 * that event through two handlers. The item whose name matches turns on its blue highlight and
 * spins its 3D model. Any other highlighted item clears its highlight, stops spinning and tweens
 * back to its start rotation.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class NGUI_WorldItemS : MonoBehaviour {

	private worldPrefabDataHolder _worldData; 
	private Transform _model3D;


	private Quaternion _model3DStartRotation;

	private bool is_reseted = true;

	public string worldName="name";
	public int gold_price;

	private bool _is_ready;
	private bool isHighlighted;

	private UISprite blueHighlight;

	private Color32 _startColor;

	void OnEnable()
	{
		CrossingEvents.OnWorldItemPressed += TurnOn_HighLight;
		// Both handlers share one event, so a single press highlights the pressed item and
		// unhighlights all the others.
		CrossingEvents.OnWorldItemPressed += TurnOff_HighLight;
	}

	void Start()
	{
		_worldData = gameObject.GetComponentInChildren<worldPrefabDataHolder>();
		worldName = _worldData.Name;
		gold_price = _worldData.GoldPrice;

		_model3D = _worldData.gameObject.transform;
		_model3DStartRotation = _model3D.transform.rotation;

		// _is_ready blocks presses and animation until the world data and the model have been read
		// here.
		_is_ready = true;
		blueHighlight = transform.FindChild("blueHighlightSprite").GetComponent<UISprite>();

		_startColor = blueHighlight.color;
		blueHighlight.color = Color.clear;
	}


	void OnDisable()
	{
		StopAllCoroutines();


		CrossingEvents.OnWorldItemPressed -= TurnOn_HighLight;
		CrossingEvents.OnWorldItemPressed -= TurnOff_HighLight;
	}

	void resetRotation()
	{
		if(!is_reseted)
		{
			// Does something only after rotate3DModel has turned the model; a 0.2 second tween
			// puts back the saved rotation and marks the model as reset when it finishes.
			HOTween.To (_model3D, 0.2f, new TweenParms().Prop("rotation",_model3DStartRotation).
			            Loops(1,LoopType.Yoyo)
			            .OnComplete(()=>
			            {
				is_reseted = true;
			}));
		}
	}

	IEnumerator rotate3DModel()
	{
		while(true)
		{
			if(is_reseted)
			{
				is_reseted = false;
			}


			// Turns the model 165 degrees per second about its local up axis, e.g. about 2.75
			// degrees per frame at 60 frames per second.
			_model3D.Rotate(Vector3.up*Time.deltaTime*165);


			yield return new WaitForEndOfFrame();
		}

	}

	void startItemAnimation()
	{
		if(_is_ready)
		{
			// The coroutine is started by name so stopItemAnimation can stop it with StopCoroutine
			// using the same name.
			StartCoroutine("rotate3DModel");
		}
	}

	void stopItemAnimation()
	{

		if(_is_ready)
		{
			StopCoroutine ("rotate3DModel");
			resetRotation();
		}
	}


	public void OnPressingDown()
	{
		if(!startMenuManager.IS_MARKET_SHOWING&&_is_ready &&!startMenuManager.IS_SETTING_SHOWING)
		{
			CrossingEvents.OnWorldItemPressedFunc(worldName,gold_price);
		}


	}
	
	public void OnHoveringOver()
	{

		if(!startMenuManager.IS_MARKET_SHOWING&&_is_ready &&!startMenuManager.IS_SETTING_SHOWING)
		{
			CrossingEvents.OnWorldItemHoverOverFunc(worldName,gold_price);
		}
	}
	public void OnHoveringOut()
	{
	}



	void TurnOn_HighLight(string name,int p)
	{

		if(!isHighlighted && worldName == name)
		{
			startItemAnimation();
			blueHighlight.color = _startColor;
			isHighlighted =true;
		}


	}

	void TurnOff_HighLight(string name,int p)
	{
		if(isHighlighted &&worldName != name)
		{
			stopItemAnimation();
			isHighlighted = false;
			blueHighlight.color = Color.clear;
		}

	}
}
