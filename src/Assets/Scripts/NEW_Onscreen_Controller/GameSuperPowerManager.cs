/*
 * Plays the sky-creature summon. On the summon event it chooses by the world read at Start: Motor
 * City gets the eagle, every other world the bat. Both spawn SkyCreature 700 units right of the
 * player and fly it in with HOTween.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GameSuperPowerManager : MonoBehaviour 
{
	
	
	public GameObject SkyCreature;
	private LEVEL_TYPE _curLevel;
	
	private GameObject _skyCreatureSummon;
	private GameDataManager _data;
	private Transform _playerTR;
	
	private Vector3 _pos = Vector3.zero;
	
	private void Start ()
	{
		_data = new GameDataManager();
		_curLevel = _data.GetCurrentWorld();
		
		CrossingEvents.OnSummonSkyCreature += SummonCreature;
		
		// The player is looked up once by tag; both summons read its position from this transform.
		_playerTR = GameObject.FindGameObjectWithTag("Player").transform;
		
		
	}
	
	
	
	private void OnDisable()
	{
		CrossingEvents.OnSummonSkyCreature -= SummonCreature;
	}
	
	private void SummonCreature()
	{
		if(_curLevel == LEVEL_TYPE.GOBLIN_KINGDOM)
		{
			call_BigBadBat();
			
		}else if(_curLevel == LEVEL_TYPE.MOTOR_CITY)
		{
			call_BigEagle();
			
		}else
		{
			call_BigBadBat();
			
		}
		
	}
	
	private void call_BigBadBat()
	{
		
		// Spawns 500 above the player, e.g. a player at (0,0,0) gives (700,500,0), then the
		// creature reaches (10,60,0) in 0.6 s.
		_pos = new Vector3(_playerTR.position.x + 700.0f, _playerTR.position.y + 500.0f, _playerTR.position.z);
		_skyCreatureSummon = Instantiate(SkyCreature, _pos, Quaternion.identity) as GameObject;
			
		HOTween.To(_skyCreatureSummon.transform, 
			0.6f, 
			new TweenParms().
			Prop("position", new Vector3(_playerTR.transform.position.x + 10f, _playerTR.transform.position.y + 60.0f, _playerTR.transform.position.z))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete
			(
				()=>
				{
					CrossingEvents.On_CreatureRoaringFunc(true, 0.4f, 1.0f);
					
					// Parenting makes the player ride along with the second tween, which lifts to
					// 70 right and 460 above the player's position at that moment.
					_playerTR.parent = _skyCreatureSummon.transform;
					
					
					HOTween.To(_skyCreatureSummon.transform, 
						0.5f, 
						new TweenParms()
						.Prop("position", new Vector3(_playerTR.transform.position.x + 70.0f, _playerTR.transform.position.y + 460.0f, _playerTR.transform.position.z))
						.Delay(0.07f)
						.Ease(EaseType.EaseInExpo)
					);
				}
			)
		);
		
		
	}
	
	private void call_BigEagle()
	{
		_pos = new Vector3(_playerTR.position.x + 700.0f, _playerTR.position.y + 100.0f, _playerTR.position.z);
		_skyCreatureSummon = Instantiate(SkyCreature, _pos, Quaternion.identity) as GameObject;

		// Invoke finds the method by name, so renaming setPlayerInactive breaks it; the player
		// vanishes 0.765 s into the 1 s pass.
		Invoke("setPlayerInactive", 0.765f);
		
		CrossingEvents.On_Eagle_AudioFunc(true, 0.6f, 0.1f);
		
		// Flies straight left at spawn height to 300 units left of the player, passing over it.
		HOTween.To(_skyCreatureSummon.transform, 
			1.0f, 
			new TweenParms().Prop("position", new Vector3(_playerTR.transform.position.x - 300.0f, _skyCreatureSummon.transform.position.y, _playerTR.transform.position.z))
			.Ease(EaseType.Linear));
		
	}
	
	private void setPlayerInactive()
	{
		if(_playerTR != null)
			_playerTR.gameObject.SetActive(false);
		
	}
}
