/*
 * Flashes the child lights of a crossing signal while trains pass, counting them in
 * _numTrainPassing so that overlapping trains keep the lights on until the last one calls
 * TurnLightOn(false). Turning on sets intensity, activates the lights and starts a coroutine that
 * pulses them. The start audio event is raised only after canPlayTrainSignalAudio(true), but the
 * stop event is raised whenever Is_ThisTrain holds. Disabling clears the lights, the audio
 * permission and the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainSignalManager : MonoBehaviour {
	
	private List<Light> _pointLight_List;
	private float lightIntencity;
	private bool _IsSignaling;
	private float animIntensity;
	private int _numTrainPassing = 0;
    private bool canPlayTrain_Audio;
	// --------
	
	protected float AnimSpeed_Light = 8f;
    protected bool Is_ThisTrain = true;
	
	// --------
	public virtual void Awake()
	{
		setUpLights();

	}

    public void canPlayTrainSignalAudio(bool _can)
    {
        canPlayTrain_Audio = _can;
    }

	protected void setUpLights(){
		
		_pointLight_List = new List<Light>();
		
		Light[] lights = transform.GetComponentsInChildren<Light>();
		
		foreach (Light child in lights)
		{
			_pointLight_List.Add(child);
		}
		TurnLightOn(false);
		
		
		_numTrainPassing = 0;
	}
	// --------
	protected  void TurnLightOn(bool _on){
	
		if(_pointLight_List.Count > 0){
			
			if(_on){
			
				// Two on calls followed by one off call leave the count at 1, so the lights stay
				// on.
				_numTrainPassing++;
				
				foreach(Light _light in _pointLight_List){
					_light.intensity = 8;
					_light.gameObject.SetActive(true);
				}
				
				_IsSignaling = true;
				StartCoroutine(animateLight());
                
                if (Is_ThisTrain && canPlayTrain_Audio)
				{
					CrossingEvents.On_TrainSignaling_AudioFunc( true , 0.2f , 0.1f );					
				}
			
			}else if(!_on)
			{	
				_numTrainPassing--;
				
				// Uses <= rather than == so that surplus off calls still switch everything off.
				if(_numTrainPassing <= 0)
				{
					_IsSignaling = false;
				
					StopCoroutine(animateLight());
					
					foreach(Light _light in _pointLight_List){
						_light.intensity = 0;
						_light.gameObject.SetActive(false);
					}
					
					if(Is_ThisTrain){ CrossingEvents.On_TrainSignaling_AudioFunc( false , 0.2f, 0.1f ); }
				}
			}			
		}		
	}
	// --------
	private void OnDisable(){
        canPlayTrain_Audio = false;
		_IsSignaling = false;
		foreach(Light _light in _pointLight_List){
			_light.intensity = 0;
			_light.gameObject.SetActive(false);
		}
		if (Is_ThisTrain){ CrossingEvents.On_TrainSignaling_AudioFunc( false , 0.2f, 0.1f ); }
		_numTrainPassing = 0;
	}
	// --------
	public virtual void OnEnable()
	{
		
	}
	
	// --------
	IEnumerator animateLight(){
		
		while(_IsSignaling){
			
			// |sin| lies in 0..1, so intensity swings between 0.3 and 3.3, repeating every π/8 ≈
			// 0.39 s at AnimSpeed_Light 8.
			animIntensity = 3 * Mathf.Abs( Mathf.Sin( Time.time * AnimSpeed_Light)  ) + 0.3f;

			foreach(Light L in _pointLight_List){ L.intensity = animIntensity; }
			
			// Updates once per physics step while _IsSignaling is true.
			yield return new WaitForFixedUpdate();
				
		}
	}
	
}
