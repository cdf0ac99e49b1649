/*
 * Pushes up a row of spikes one after another while the player stays inside this trigger. Entering
 * starts a coroutine that pushes the next spike every SpikeAnimDelay seconds and wraps back to the
 * first; leaving stops the coroutines and retracts every spike. With no spikes assigned in the
 * inspector, Init collects the SpikeManager children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class SpikeTrapHeadManager : MonoBehaviour {

	public SpikeManager[] _spikes;
	
	[Header("Animation Properties")]
	public float SpikeAnimTime = 0.9f;
	public float SpikeAnimDelay = 0.3f;

	private int counter = 0;
	private bool _isTrapActive;
	// ----------------------------
	protected string ObjectNameToGet= "spike";
	// -----
	void Start () {
	}

	void OnEnable(){
		_isTrapActive = true;
		Init();	
	}
	
	void OnDisable(){
		_isTrapActive = false;
		
		StopCoroutine("PushUpSpike");
		StopAllCoroutines();
		
	}
	
	public virtual void Init(){
		if(_spikes.Length <=0)
			_spikes = transform.gameObject.GetComponentsInChildren<SpikeManager>();
	}

	IEnumerator PushUpAllSpike(SpikeManager[] _sp , float delay ){
		
		// Each start of the coroutine begins again at the first spike.
		counter =0;
		
		while(_isTrapActive){
		
			// The tick that wraps pushes nothing, so with 3 spikes and a 0.3 s delay one full
			// cycle takes 4 ticks, or 1.2 s.
			if(counter < _sp.Length){	
				_sp[counter].PushUp_Spike(SpikeAnimTime);					
				counter ++;

			}else{ counter = 0;}
			yield return new WaitForSeconds(delay);
			
		}
	}

	void activateSpikes(bool _state){
        if (_state)
        {
            _isTrapActive = true;
            StartCoroutine(PushUpAllSpike(_spikes, SpikeAnimDelay));
        }
        else
        {
            _isTrapActive = false;
            // Stops the pushing loop before retracting, so no spike is pushed after being
            // disabled.
            StopAllCoroutines();

            foreach (SpikeManager spike in _spikes)
            {
                spike.Disable_Spike();
            }
        }
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player"   ){
			activateSpikes(true);
		}						
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag =="Player"){
			activateSpikes(false);
		}							
	}
	
}
