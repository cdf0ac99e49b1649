/*
 * Keeps a label showing the current world. On start it reads the saved world, and when a world
 * item with a price of 0 or less is pressed, it saves that world and shows its name.
 */
using UnityEngine;

public class NGUI_WorldTableHolderManager : MonoBehaviour {


	public UILabel CurrentWorldLabel;

	private GameDataManager _gameDataManager;

	private LEVEL_TYPE currentLevelType;

	void OnEnable () {
		CrossingEvents.OnWorldItemPressed+=CrossingEvents_OnWorldItemPressed;
		CrossingEvents.OnWorldItemHoverOver += CrossingEvents_OnWorldItemHoverOver;
	}

	// Use this for initialization
	void Start () {

		_gameDataManager = new GameDataManager();

		setCurrentWorld_label(); 

	}
	
	void OnDisable () {

		StopAllCoroutines();

		CrossingEvents.OnWorldItemPressed-=CrossingEvents_OnWorldItemPressed;
		CrossingEvents.OnWorldItemHoverOver -= CrossingEvents_OnWorldItemHoverOver;
	}

	void CrossingEvents_OnWorldItemHoverOver (string item, int price)
	{
	}

	void CrossingEvents_OnWorldItemPressed (string item, int price)
	{
		if(!startMenuManager.IS_MARKET_SHOWING )
		{
			if(price<=0)
			{
				// Only these two exact names are handled; any other free item leaves both the
				// label and the saved world unchanged.
				switch(item)
				{
				case "Kingdom City":
					CurrentWorldLabel.text = item;
					_gameDataManager.SetCurrentWorld(LEVEL_TYPE.KINGDOM_CITY);
					break;
				case "Motor City":
					CurrentWorldLabel.text = item;
					_gameDataManager.SetCurrentWorld(LEVEL_TYPE.MOTOR_CITY);
					break;
				default:
					break;
				}
			}
			else if(price>0)
			{
				Debug.Log(" You have to Unlock This");
			}
		}
	}



	void setCurrentWorld_label()
	{

		currentLevelType = _gameDataManager.GetCurrentWorld();
		switch(currentLevelType)
		{
			case LEVEL_TYPE.KINGDOM_CITY:
				CurrentWorldLabel.text = "Kingdom City";
				break;
			case LEVEL_TYPE.MOTOR_CITY:
				CurrentWorldLabel.text = "Motor City";
				break;
			// Any saved value other than the two handled worlds is shown as Kingdom City.
			default:
				CurrentWorldLabel.text = "Kingdom City";
				break;
		}
	}
}
