/*
 * Tracks whether the player is inside the valley trigger, exposing playerIsIn to the floating
 * stones and raising valley enter and exit events. After a sky creature is summoned, exits are
 * ignored, so playerIsIn stays true and the player keeps any parent.
 */
using UnityEngine;

public class ValleyManager : MonoBehaviour {
	
	
	private bool skyMonsterIsSummonen;
	public  bool playerIsIn ;
	// Use this for initialization
	void OnEnable () {	
		CrossingEvents.OnSummonSkyCreature += SummonSkyCreature;
	}
	
	void OnDisable()
	{
		CrossingEvents.OnSummonSkyCreature -= SummonSkyCreature;	
		
	}
	
	private void SummonSkyCreature()
	{
		skyMonsterIsSummonen = true;
	}
	
	private void OnTriggerEnter(Collider other )
	{
		if(other.gameObject.tag == "Player"){
			playerIsIn = true;
			CrossingEvents.OnPlayerEnterDeepValleyFunc();
		}
	}
	private void OnTriggerExit(Collider other )
	{
		if(other.gameObject.tag == "Player" && !skyMonsterIsSummonen)
		{
			playerIsIn = false;
			// Detaches the player from any floating stone it was riding.
			other.gameObject.transform.parent = null;
			CrossingEvents.OnPlayerExitDeepValleyFunc();
		}
	}
}
