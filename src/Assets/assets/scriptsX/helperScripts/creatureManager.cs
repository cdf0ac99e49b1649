using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class creatureManager : MonoBehaviour {
	public Transform EndPointTr;
	Vector3 EndPointV3;
	Vector3 StartPointV3;
	Vector3 StartMarker;
	float DistanceA;
	bool _isActive;
	float _lastTime;
	float distanceCovered;
	public int speed=20;
	float fracJourney;
	bool isgoingLeft;
	void Awake () {
	}

	/// <summary>
	/// Works in local space. DistanceA keeps 1/distance, so the lerp fraction is elapsed * speed /
	/// distance. Example: distance 100 and speed 20 reach the end in 5 seconds. Equal points make
	/// this 1/0, which is infinity for a float.
	/// </summary>
	public virtual void SetupValues(){
		EndPointV3=EndPointTr.localPosition;
		//a vector which holds the start position of the enemy character
		StartPointV3=transform.localPosition;
		//this is just a copy of start point vector3. 
		//because we would overwrite start point vector3 and we would require its default value
		StartMarker=transform.localPosition;
		//disable the end point
		EndPointTr.gameObject.SetActive(false);
		
		//now the distance maths
		DistanceA=Vector3.Distance(EndPointV3,StartPointV3);
		DistanceA=1/DistanceA;
		//assign the latest time
		_lastTime=Time.time;		
	}
	public virtual void startUp () {
		SetupValues ();
		//setting up some opening values
		_lastTime=Time.time;
		_isActive=true;
		//move monster
		StartCoroutine("MoveMonster");
	}
	public virtual IEnumerator MoveMonster () {
		while(_isActive){
			// Lerp clamps its fraction to 1, so the creature lands exactly on the endpoint and
			// these checks fire.
			if(transform.localPosition==EndPointV3 &&
			   !isgoingLeft){
				
				isgoingLeft=true;
				_lastTime = Time.time;
				//make sure that the start point is now equal to the end point
				StartPointV3= EndPointTr.localPosition;
				//and assign the end point as the start point
				// but do keep in mind that a copy of the starting point
				//is existing hence, StartMarker.
				EndPointV3 = StartMarker;

				//check if the object has reached at its original position.
			}else if(transform.localPosition==StartMarker&&
			         isgoingLeft){
				isgoingLeft=false;
				_lastTime = Time.time;
				StartPointV3= StartMarker;
				EndPointV3 = EndPointTr.localPosition;
			}
			float distanceCovered = (Time.time - _lastTime);
			//move this creature
			float fracJourney = distanceCovered* DistanceA*speed;
			transform.localPosition = Vector3.Lerp(StartPointV3, EndPointV3, fracJourney);
			// Moves once per physics step.
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Ends the loop. startUp has to be called again to restart movement.
	/// </summary>
	void OnDisable(){
		_isActive=false;
		StopCoroutine("MoveMonster");
		StopAllCoroutines();
	}
	void doVictoryDance(){
		HOTween.To(transform,0.2f,new TweenParms().
		           Prop("localScale",new Vector3(1.2f,0.6f,1.2f))
		           .OnComplete(()=>{
			// Loops(-1) repeats the hop forever, and it keeps going after the patrol stops.
			HOTween.To(transform,0.2f,new TweenParms().
			           Prop("localScale",new Vector3(1,1.1f,1))
					   .Prop("localPosition",transform.localPosition+transform.up*10f)
			           .Loops(-1,LoopType.Yoyo));
		}));
	}
	void OnTriggerEnter (Collider other)
	{
		// The static flag lets only the first creature that touches the player react. It is set
		// before the event fires.
		if(other.gameObject.tag=="Player" && !GameManagerScript.PLAYER_IS_HIT){
			//this game object is pretty much inactive now.
			_isActive=false;
			StopCoroutine("MoveMonster");
			doVictoryDance ();
			GameManagerScript.PLAYER_IS_HIT=true;
			CrossingEvents.OnPlayerGotHitFunc();
		}
	}
}
