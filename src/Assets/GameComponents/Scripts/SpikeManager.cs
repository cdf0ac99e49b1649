/*
 * A single spike that a head manager pushes out by a small offset and pulls back, and that raises
 * the spike event the first time the player touches it. Init runs on every enable, records the
 * rest position and derives an integer tween id so that Kill stops only this spike's tween;
 * disabling kills the tween and snaps the spike back to rest.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpikeManager : MonoBehaviour {

    private int _tweenHashCode;

	private bool _isActive, _isDetectedPlayer;

	private Vector3 _startMarker = Vector3.zero;
	private Vector3 _endMarker = Vector3.zero;

    /// <summary>
    /// Distance the spike travels along transform.right when pushed.
    /// </summary>
    private float _pushUpHeight = 0.08f;

	void Start () {
	 	
	}

	private void Init(){
		_isActive = true;
		_isDetectedPlayer = false;
		_startMarker = transform.localPosition;
        _endMarker = _startMarker + (transform.right * _pushUpHeight);

        // Sum of the object and position hashes, shared by PushUp_Spike, Disable_Spike and
        // OnDisable.
        _tweenHashCode = gameObject.GetHashCode() + _startMarker.GetHashCode();
	}
	void OnEnable(){
		Init();
	}

	void OnDisable(){
		HOTween.Kill(_tweenHashCode);
		transform.localPosition = _startMarker;
		_isActive = false;
	}


	public void PushUp_Spike(float animT){

		if(_isActive){
			// Snapping back to rest first means each push starts from the same place; two yoyo
			// loops go out and return, each taking animT.
			transform.localPosition = _startMarker;
			HOTween.To (transform, animT , new TweenParms()
			           .Prop("localPosition",_endMarker)
			         .IntId(_tweenHashCode)
			    	.Loops(2,LoopType.Yoyo)   
			           );				
		}
	}

	/// <summary>
	/// Kills any running push, then eases back to rest over 0.5 s.
	/// </summary>
	public void Disable_Spike(){
	    HOTween.Kill(_tweenHashCode);
		HOTween.To(transform,0.5f, new TweenParms()
		           .Prop("localPosition",_startMarker)
		           .IntId(_tweenHashCode)
		           .Loops(1,LoopType.Yoyo)
		           );
	}


	void OnTriggerEnter(Collider other) {
		// _isDetectedPlayer is reset only in Init, so the event fires once per enable;
		// OnTriggerStay catches a player who was already inside.
		if(other.gameObject.tag == "Player" &&  !_isDetectedPlayer){
			_isDetectedPlayer = true;
			CrossingEvents.OnPlayerFeelSharpSpikeFunc();
			Debug.Log("player Got Hit");
		}
	}

	void OnTriggerStay(Collider other) {
		if(other.gameObject.tag == "Player" &&  !_isDetectedPlayer){
			_isDetectedPlayer = true;
			CrossingEvents.OnPlayerFeelSharpSpikeFunc();
			Debug.Log("player Got Hit");
		}
	}
}
