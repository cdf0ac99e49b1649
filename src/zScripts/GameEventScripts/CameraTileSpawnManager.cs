/*
 * Checks what lies under this object on each step event. It casts a ray straight down, and when
 * the first tile_check collider hit is tagged empty_space, it raises OnTileDestroyedFunc. A
 * player-hit event clears the alive flag, which stops all further checks.
 */
using UnityEngine;
using System.Collections;

public class CameraTileSpawnManager : MonoBehaviour {
	
	
	
	Ray rayBottom;
	
	
	
	RaycastHit rayDownCam_Hit_Info = new RaycastHit();
	
	
	/// <summary>
	/// One-way flag: once the hit event sets it false, nothing in this class sets it back to true.
	/// </summary>
	bool _isPlayerAlive = true ;
	void OnEnable () {
		CrossingEvents.OnPlayerGotHit += CrossingEvents_OnPlayerGotHit ;
		CrossingEvents.OnOneStepAhead += GameManagerScript_OnOneStepAhead ;
	}
	
	void Start () {
		CheckUnderneath ();
		
	}
	
	
	void OnDisable ()
	{
		CrossingEvents.OnOneStepAhead 	-= GameManagerScript_OnOneStepAhead ;
		CrossingEvents.OnPlayerGotHit 	-= CrossingEvents_OnPlayerGotHit ;
	}
	
	
	void CrossingEvents_OnPlayerGotHit ()
	{// on player got hit
		_isPlayerAlive = false ;
	}
	/// <summary>
	/// Runs once per OnOneStepAhead event, but only while the player is alive.
	/// </summary>
	void GameManagerScript_OnOneStepAhead ()
	{
		if (_isPlayerAlive) {
			
			detectTileUnderneath ();
		}
	}
	
	void detectTileUnderneath ()
	{
		// The ray is rebuilt on every call, so it follows this object's current position and its
		// local down direction.
		rayBottom = new Ray (gameObject.transform.position , -transform.up );
		
		
		// The mask limits hits to the tile_check layer, and the cast reaches at most 6000 units. A
		// miss raises nothing.
		if (Physics.Raycast (rayBottom ,out rayDownCam_Hit_Info , 6000 , 1 <<	LayerMask.NameToLayer( "tile_check")))
		{
			// Only an empty_space hit raises an event. A game_tile hit, or any other tag, does
			// nothing.
			if (rayDownCam_Hit_Info.collider.gameObject.tag == "empty_space" ) {
				CrossingEvents.OnTileDestroyedFunc ();
			} else if (rayDownCam_Hit_Info.collider.gameObject.tag == "game_tile" ) {
				
			}
		}
	}
	
	
	#region NotInUse
	
	IEnumerator CheckUnderneath ( )
	{
		while (_isPlayerAlive) {
			detectTileUnderneath ();
			// DrawLine only draws a debug line in the editor, matching the ray's length.
			Debug.DrawLine (transform.position , transform.position - transform.up * 6000 , Color.red );
			yield return new WaitForSeconds (.5f);
		}
	}
	#endregion
}
