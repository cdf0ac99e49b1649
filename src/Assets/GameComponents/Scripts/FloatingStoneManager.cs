/*
 * Shuttles a stone platform back and forth along its forward axis with two chained HOTween tweens,
 * each one's OnComplete starting the other, so the motion never stops on its own. When the player
 * touches the platform while ValleyManager reports the player inside the valley, the player is
 * parented to it and asked to tween onto it, unless a sky creature has been summoned. A landing
 * event while the player is aboard pauses whichever shuttle tween is running, plays a short bounce
 * on the child stone, then resumes that shuttle tween. Event subscriptions follow OnEnable and
 * OnDisable.
 */
using UnityEngine;
using Holoville.HOTween;

public class FloatingStoneManager : MonoBehaviour {

	// animation inspector
	public Direction_Crossy _animatTo = Direction_Crossy.LEFT; // getOverWritten to right if start _direction
	
	/// <summary>
	/// Set by the summon event and never cleared here, so after a summon the platform stops
	/// carrying the player.
	/// </summary>
	private bool skyMonsterIsSummonen;
	/// <summary>
	/// Follows trigger enter and exit with the player and gates the landing bounce.
	/// </summary>
	private bool _player_IsOnThe_Stone;
	
	private Transform _stone;
	private ValleyManager _Valley_Manager;
	
	/// <summary>
	/// Tween ids for the two shuttle directions, built in Start from this object's hash code so
	/// that pausing and playing by id touches only this platform's tweens.
	/// </summary>
	private string str_leftId = string.Empty;
	private string str_rightId = string.Empty;

	void Start () {
		_Valley_Manager = GameObject.Find("Valley_Manager").GetComponent<ValleyManager>();
		
		str_leftId = gameObject.GetHashCode().ToString() + "L";
		str_rightId = gameObject.GetHashCode().ToString() + "R";
		
		if(_animatTo == Direction_Crossy.LEFT){
			goingLeft();	
		}else{	goingRight(); }
		
		_stone = gameObject.transform.FindChild("floatingStone01");
	}

	void OnEnable()
	{
		CrossingEvents.OnSummonSkyCreature += SummonSkyCreature;
        CrossingEvents.OnPlayerLandingFromJump += CrossingEvents_OnPlayerLandingFromJump;
	}

	void CrossingEvents_OnPlayerLandingFromJump()
	{
		if (_player_IsOnThe_Stone){
            bool leftIsPaused = true;
            // Only one shuttle tween runs at a time, so the id found tweening records which one
            // the completion callback must resume.
            if (HOTween.IsTweening(str_leftId)) { leftIsPaused = true; HOTween.Pause(str_leftId ); }
            else if (HOTween.IsTweening(str_rightId))
            { leftIsPaused = false; HOTween.Pause(str_rightId); }

            

			// Moves the stone 19.5 units down its up axis and back (two 0.1 s yoyo loops), then
			// resumes the paused shuttle tween.
			HOTween.To (_stone , 0.1f , new TweenParms()
			    .Prop("position", _stone.position + _stone.up * -19.5f)
				.Loops(2, LoopType.Yoyo)
				.Id("bounce_tween")
				.Ease(EaseType.EaseInOutBounce)
				.OnComplete(
					() => {
                        if (leftIsPaused) { HOTween.Play(str_leftId); }
                        else if (leftIsPaused == false) { HOTween.Play(str_rightId); }
				       }
				)     
			    );
			
		} 		  
	}
	void OnDisable()
	{
		CrossingEvents.OnSummonSkyCreature -= SummonSkyCreature;
		CrossingEvents.OnPlayerLandingFromJump -= CrossingEvents_OnPlayerLandingFromJump;
    }

	private void goingLeft(){
	    
		// Covers 100 units along forward in 2 seconds; goingRight then starts from the new
		// position, so the two methods alternate indefinitely.
		HOTween.To(gameObject.transform , 2 ,  new TweenParms()
		           .Prop("position", gameObject.transform.position + gameObject.transform.forward * 100f)
		           .Loops(1, LoopType.Yoyo)
		           .Id( str_leftId )
		           .Ease(EaseType.Linear)
		           .OnComplete(goingRight)  
		           );
	}
	
	private void goingRight(){
		
		HOTween.To(gameObject.transform , 2 ,  new TweenParms()
		           .Prop("position", gameObject.transform.position + gameObject.transform.forward * -100f)
		           .Loops(1, LoopType.Yoyo)
		           .Id( str_rightId )
		           .Ease(EaseType.Linear)
		           .OnComplete(goingLeft)  
 
		           );			
	}
	
	private void  OnTriggerEnter(Collider other )
	{		
		// playerIsIn comes from the ValleyManager found by the object name "Valley_Manager" in
		// Start.
		if(other.gameObject.tag == "Player" && _Valley_Manager.playerIsIn)
		{
			PlayerManager onPman = other.gameObject.GetComponent<PlayerManager>();
			_player_IsOnThe_Stone = true;
			if(onPman.Is_Player_Alive && !skyMonsterIsSummonen){
				// Parenting makes the player ride along with the shuttle; ValleyManager clears the
				// parent when the player leaves the valley.
				other.gameObject.transform.parent = gameObject.transform;
				other.gameObject.SendMessage("manualTweenPlayer", gameObject.transform.position ,SendMessageOptions.DontRequireReceiver);				
			}
		}
	}
	private void SummonSkyCreature()
	{
		skyMonsterIsSummonen = true;
	}
	
	private void OnTriggerExit(Collider other )
	{		
		if(other.gameObject.tag == "Player")
		{
			_player_IsOnThe_Stone = false;
		}
	}
}
