/*
 * Keeps the gold count for the current run and shows it on goldNumText. Pickup and power-up events
 * raise the count. When the player is hit, leaves the screen or falls, or a sky creature is
 * summoned, the count is sent to GameManagerObj as "saveThisGameGold".
 */
using UnityEngine;

public class GameResourceAccountManager : MonoBehaviour 
{
	public Camera UI_Camra;
	
	private int _wood_scoreNum;
	private int _diamond_scoreNum;
	private int _goldCoin_scoreNum;
	
	public GameObject GameManagerObj;
	
	public UILabel goldNumText;
	
	private bool _isCheated;
	private GameDataManager _data;
	
	
	private void Start ()
	{
		_data = new GameDataManager();
		// Read once at Start; while set, a gold pickup adds 1 instead of 2 and the power-up adds
		// nothing.
		_isCheated = _data.GetPlayerIsCheated();
		
		CrossingEvents.OnGoldPickUp += CrossingEvents_OnGoldPickUp;
		PWR_Manager.On_PWR_AddGoldCoin += PWR_Manager_On_PWR_AddGoldCoin;
		
		CrossingEvents.OnWoodPickUp += CrossingEvents_OnWoodPickUp;
		CrossingEvents.OnDiamondPickUp += CrossingEvents_OnDiamondPickUp;
		
		CrossingEvents.OnPlayerGotHit += SaveGold;
		CrossingEvents.OnPlayerOffScreen += SaveGold;
		CrossingEvents.OnPlayerFallingDownToDeath += SaveGold;
		
		CrossingEvents.OnSummonSkyCreature += SaveGold;
	}
	
	private void PWR_Manager_On_PWR_AddGoldCoin()
	{
		if(_isCheated)
		{
			_goldCoin_scoreNum = _goldCoin_scoreNum;
			
			
		}else
		{
			_goldCoin_scoreNum = _goldCoin_scoreNum + 2;
		}
		
		// The {0:00} format pads to at least two digits: 7 shows as "07", 123 as "123".
		goldNumText.text = string.Format("{0:00}", _goldCoin_scoreNum);
		
		
	}
	
	private void CrossingEvents_OnDiamondPickUp()
	{
	}
	
	private void CrossingEvents_OnGoldPickUp()
	{
		if(_isCheated)
		{
			_goldCoin_scoreNum = _goldCoin_scoreNum + 1;
		}else
		{
			_goldCoin_scoreNum = _goldCoin_scoreNum + 2;
		}
		
		goldNumText.text = string.Format("{0:00}", _goldCoin_scoreNum);
	}
	
	private void SaveGold()
	{
		// With DontRequireReceiver, a GameManagerObj lacking the handler raises no error; a null
		// object skips the save.
		if(GameManagerObj != null)
			GameManagerObj.SendMessage("saveThisGameGold", _goldCoin_scoreNum, SendMessageOptions.DontRequireReceiver);
	}
	
	private void CrossingEvents_OnWoodPickUp()
	{
	}
	
	private void OnDisable()
	{
		CrossingEvents.OnGoldPickUp -= CrossingEvents_OnGoldPickUp;
		CrossingEvents.OnWoodPickUp -= CrossingEvents_OnWoodPickUp;
		CrossingEvents.OnDiamondPickUp -= CrossingEvents_OnDiamondPickUp;
		
		PWR_Manager.On_PWR_AddGoldCoin -= PWR_Manager_On_PWR_AddGoldCoin;
		
		CrossingEvents.OnPlayerGotHit -= SaveGold;
		CrossingEvents.OnPlayerOffScreen -= SaveGold;
		CrossingEvents.OnSummonSkyCreature -= SaveGold;
		CrossingEvents.OnPlayerFallingDownToDeath -= SaveGold;
	}
	
}
