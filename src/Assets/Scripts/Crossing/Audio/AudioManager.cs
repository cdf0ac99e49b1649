/*
 * Plays the game's ambient, effect and music sounds on a fixed set of AudioSource components,
 * driven by CrossingEvents handlers. Start keeps one persistent instance, caches the sources,
 * subscribes each handler and then loads the music and effects settings, and OnDisable removes the
 * same subscriptions. Each handler uses one source slot by index, and several handlers share a
 * slot, so a later sound on that slot replaces or inherits the earlier one. Most fades go through
 * TweenAudioVolume, which ramps volume linearly with HOTween and runs a callback at the end.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Handlers index this array from 0 to 5, with slot 5 holding the music, so the GameObject
    /// needs at least six AudioSource components.
    /// </summary>
    AudioSource[] _audioList;

    #region
    //0 
    public AudioClip RiverStream_Clip;
	public AudioClip CityCrowd_Clip;
	//1
	public AudioClip TrainWhistle_Clip;
    public AudioClip floatingWood_Clip;
    public AudioClip waterSplash_Clip;
	public AudioClip SkyCreature;
	public AudioClip PoppingSound;
	//2
	public AudioClip musicMainTheme_Clip;
    #endregion


    //Train
	[Header("vehicles")]
	public AudioClip ModernTrain;
    //Police Radio
    public AudioClip Police01;
    //Police Siren
    public AudioClip Police02;
    //FireTruck
    public AudioClip FireTruck;
    //party
    public AudioClip Disco;
    //old train
    public AudioClip TrainSignal;
    //president
    public AudioClip President;
    //plane
    public AudioClip JetPlane;

	[Header("L2")]
	public AudioClip Eagle;
	public AudioClip ModernCity;





    /// <summary>
    /// Effects switch checked by every sound handler except the music one and the stop-all. It
    /// starts true and is replaced by the stored setting at the end of Start.
    /// </summary>
    bool _is_Audio_ON = true;
    /// <summary>
    /// Music switch, checked only by On_MusicThemeMainAudio.
    /// </summary>
    bool _isMusicOn = true;


    GameDataManager _data;


	void Start () 
    {
        // Keeps the whole root hierarchy alive across scene loads.
        DontDestroyOnLoad(transform.root.gameObject);

        // The instance running Start keeps itself and destroys every other object with this tag,
        // so the most recently started copy is the one that remains.
        GameObject[] _audios = GameObject.FindGameObjectsWithTag("main_audioSource");

        if (_audios.Length > 1)
        {
            foreach (GameObject _audio in _audios)
            {
                if (_audio != gameObject)
                {
                    Destroy(_audio);
                }
            }
        }


        // The component order on the GameObject decides which source each slot index below refers
        // to.
        _audioList = gameObject.GetComponents<AudioSource>();
        
		CrossingEvents.On_StreetCrowdNoise += On_StreetCrowdNoise;
		CrossingEvents.On_CharacterWalkingAudio += On_CharacterWalkingAudio;
		CrossingEvents.On_CreatureRoaring += On_CreatureRoaring_Audio;
        

        CrossingEvents.On_RiverSound += On_RiverSound_Audio;  // call track_2

        CrossingEvents.On_OldTrainWhistle += On_OldTrainWhistle_Audio; //train

		CrossingEvents.OnLandingOnFloatingWood_Audio += OnLandingOnFloatingWood_Audio;

        CrossingEvents.On_MusicThemeMainAudio += On_MusicThemeMainAudio;     // call track 5

        CrossingEvents.OnWaterSplash_Audio += OnWaterSplash_Audio;
        CrossingEvents.OnStopAllGame_Audio += OnStopAllGame_Audio;


        CrossingEvents.On_TurnOn_GameMusic += CrossingEvents_On_TurnOn_GameMusic;
        CrossingEvents.On_TurnOn_GameSoundEffects += CrossingEvents_On_TurnOn_GameSoundEffects;


		//L2
		CrossingEvents.On_MotorCity_Audio += On_MotorCity_Audio;

		// OLD TRain
		CrossingEvents.On_TrainSignaling_Audio += On_TrainSignaling_Audio;

		//L4
		CrossingEvents.On_President_Audio += On_President_Audio;
		
		//L5
		CrossingEvents.On_PartyCar_Audio += On_PartyCar_Audio;
		
		//L6
		CrossingEvents.On_PoliceRadio_Audio += On_PoliceRadio_Audio;
		//L7
		CrossingEvents.On_PoliceSiren_Audio += On_PoliceSiren_Audio;
		
		//L8
		CrossingEvents.On_FireTruckSiren_Audio += On_FireTruckSiren_Audio;
		
		//L9
		CrossingEvents.On_ModernTrain_Audio += On_ModernTrain_Audio;

		//L10
		CrossingEvents.On_JetPlane_Audio += On_JetPlane_Audio;

		//L11
		CrossingEvents.On_Eagle_Audio += On_Eagle_Audio;


        //Get Setting Data
        _data = new GameDataManager();
        // Replaces the default true flags with the stored settings, so a muted channel stays muted
        // from the first handler call.
        _isMusicOn = _data.GetAllGameMusicSetting();
        _is_Audio_ON = _data.GetAllGameAudioSetting();
		
	}


    /// <summary>
    /// Turning effects off also stops running sources through OnStopAllGame_Audio. Turning them on
    /// only sets the flag, so nothing restarts until the next event.
    /// </summary>
    void CrossingEvents_On_TurnOn_GameSoundEffects(bool ON)
    {
        if (ON)
        {
            _is_Audio_ON = true;
        }
        else
        {
            _is_Audio_ON = false;
            OnStopAllGame_Audio();
        }
    }

    void CrossingEvents_On_TurnOn_GameMusic(bool ON)
    {
        if (ON)
        {
            _isMusicOn = true;
            // The flag is set first so that the handler's _isMusicOn guard lets the 2-second fade
            // to 0.342 run.
            On_MusicThemeMainAudio(true,0.342f,2f);
        }
        else
        {
            // The stop has to run while the flag is still true. If the two lines were swapped, the
            // handler would return early and leave the music playing.
            On_MusicThemeMainAudio(false, 0.342f, 0.2f);
            _isMusicOn = false;
        }
    }


	/// <summary>
	/// Removes each subscription made in Start, so the static events stop calling into this
	/// component.
	/// </summary>
	void OnDisable()
	{
		CrossingEvents.On_StreetCrowdNoise -= On_StreetCrowdNoise;
		CrossingEvents.On_CharacterWalkingAudio -= On_CharacterWalkingAudio;
		CrossingEvents.On_CreatureRoaring -= On_CreatureRoaring_Audio;
		CrossingEvents.On_RiverSound -= On_RiverSound_Audio;
		CrossingEvents.On_OldTrainWhistle -= On_OldTrainWhistle_Audio;
		CrossingEvents.OnLandingOnFloatingWood_Audio -= OnLandingOnFloatingWood_Audio;
		CrossingEvents.On_MusicThemeMainAudio -= On_MusicThemeMainAudio;
		CrossingEvents.OnWaterSplash_Audio -= OnWaterSplash_Audio;
		CrossingEvents.OnStopAllGame_Audio -= OnStopAllGame_Audio;
        CrossingEvents.On_TurnOn_GameMusic -= CrossingEvents_On_TurnOn_GameMusic;
        CrossingEvents.On_TurnOn_GameSoundEffects -= CrossingEvents_On_TurnOn_GameSoundEffects;
		CrossingEvents.On_MotorCity_Audio -= On_MotorCity_Audio;
		CrossingEvents.On_TrainSignaling_Audio -= On_TrainSignaling_Audio;
		CrossingEvents.On_President_Audio -= On_President_Audio;
		CrossingEvents.On_PartyCar_Audio -= On_PartyCar_Audio;
		CrossingEvents.On_PoliceRadio_Audio -= On_PoliceRadio_Audio;
		CrossingEvents.On_PoliceSiren_Audio -= On_PoliceSiren_Audio;
		CrossingEvents.On_FireTruckSiren_Audio -= On_FireTruckSiren_Audio;
		CrossingEvents.On_ModernTrain_Audio -= On_ModernTrain_Audio;
		CrossingEvents.On_JetPlane_Audio -= On_JetPlane_Audio;
		CrossingEvents.On_Eagle_Audio -= On_Eagle_Audio;

	}



    /// <summary>
    /// Moves _audioS.volume linearly from its current value to _finalVol over _time seconds, then
    /// calls _finalAction. For example, from 0 to 0.342 over 2 s, the volume is about 0.171 at 1 s.
    /// _finalAction is called without a null check, so callers pass a delegate even when nothing
    /// needs to happen at the end.
    /// </summary>
    void TweenAudioVolume(float _time, AudioSource _audioS, float _finalVol, System.Action _finalAction)
    {
        HOTween.To(_audioS, _time,
             new TweenParms()

             .Prop("volume", _finalVol)
             .Ease(EaseType.Linear)
             .OnComplete((TweenDelegate.TweenCallback)delegate
             {
                     _finalAction();
             }
                 ));

    }


    
    #region 
     //0
	void On_StreetCrowdNoise(bool value , float vol , float tweenTime)
	{	
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Only a silent slot starts the crowd clip at volume 0. If slot 0 is already
				// playing, its clip is kept and only its volume is tweened toward vol, so repeated
				// calls just retarget the fade.
				if (!_audioList[0].isPlaying)
				{
					_audioList[0].clip = CityCrowd_Clip;
					_audioList[0].Play();
                    _audioList[0].volume = 0;
                    _audioList[0].loop = true;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[0], vol, _action);
				
			}
			else if (!value)
			{
				// Stops at once, with no fade.
				_audioList[0].Stop();
			}
		}
	}

	//0 
	void On_CharacterWalkingAudio(bool value , float vol , float tweenTime) // CharacterWalkingAudio
	{	
		if (_is_Audio_ON)
		{
			// Any sound on slot 1 is cut first, including a creature roar or an eagle cry, and a
			// false value ends with the slot silent.
			if (_audioList[1].isPlaying)
			{
				_audioList[1].Stop();
			}
			
			if (value)
			{
				_audioList[1].clip = PoppingSound;
				_audioList[1].Play();
                // Pitch 0.39 stays on slot 1 until the creature or eagle handler sets its own
                // pitch. The volume is set directly and tweenTime is not used.
                _audioList[1].pitch = 0.39f;
                _audioList[1].loop = false;
				_audioList[1].volume = vol;
						
			}
			else if (!value)
			{
            }
		}
    }

    //1
	void On_CreatureRoaring_Audio(bool value , float vol , float tweenTime)
	{
		if (_is_Audio_ON)
		{
			// Clears slots 0 through 3 before playing, so the roar plays alongside only the slot 4
			// sounds and the music. A false value leaves those four slots silent.
			if (_audioList[1].isPlaying)
			{
				_audioList[1].Stop();
			}
            if (_audioList[0].isPlaying)
            {
                _audioList[0].Stop();
            }
            
			if(_audioList[2].isPlaying)
			{
				_audioList[2].Stop();
			}
            
			if(_audioList[3].isPlaying)
			{
				_audioList[3].Stop();
			}

		

            
			
			if (value)
			{
				_audioList[1].clip = SkyCreature;	
				_audioList[1].Play();
                _audioList[1].loop = false;
                // Starts at 0 and fades to vol over tweenTime. Pitch 1.2 remains on slot 1
                // afterwards.
                _audioList[1].volume = 0;
				_audioList[1].pitch = 1.2f;
			
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[1], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[1].Stop();
				
			}
		}
    }

    //2
	void On_RiverSound_Audio(bool value, float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				if (!_audioList[2].isPlaying)
				{
					_audioList[2].clip = RiverStream_Clip;
					_audioList[2].Play();
                    _audioList[2].loop = true;

                    _audioList[2].volume =0;
				}
				
				System.Action _action = delegate {   Debug.Log(string.Empty);  };
				TweenAudioVolume(tweenTime, _audioList[2], vol, _action);
				
			}
			else if (!value)
			{
				// Fades to 0 over tweenTime and stops only in the completion callback, so the
				// source keeps playing, growing quieter, until the tween ends.
				System.Action _action = delegate
				{
					_audioList[2].Stop();
				};

				TweenAudioVolume(tweenTime, _audioList[2], 0f, _action);
			}
		}
    }

    //3 
	void On_OldTrainWhistle_Audio(bool value, float vol, float tweenTime) // OldTrainWhistleSound
	{	
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Slot 4 is shared with the splash and vehicle sounds. If any of them is playing,
				// this keeps that clip and only tweens its volume.
				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = TrainWhistle_Clip;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
    }

    //3 
    void OnLandingOnFloatingWood_Audio()
    {
		if (_is_Audio_ON)
		{
            // A free slot plays at whatever volume and pitch slot 3 was last left with.
            if (!_audioList[3].isPlaying)
            {
                _audioList[3].clip = floatingWood_Clip;
                _audioList[3].Play();
                _audioList[3].loop = false;
            }
            else
            {
				// A repeat landing restarts the clip at volume 0.2 and pitch 0.6. Those values
				// carry into later first-branch plays because nothing here resets them.
				_audioList[3].Stop();
                _audioList[3].clip = floatingWood_Clip;
                _audioList[3].volume = 0.2f;
                _audioList[3].pitch = 0.6f;
                _audioList[3].Play();
                _audioList[3].loop = false;
            }
		}
          
    }

    //4
    void OnWaterSplash_Audio()
    {
		if (_is_Audio_ON)
		{
            // Plays at slot 4's current volume, which a vehicle handler may have tweened.
            if (!_audioList[4].isPlaying)
            {
                _audioList[4].clip = waterSplash_Clip;
                _audioList[4].Play();
                _audioList[4].loop = false;
            }
            else
            {
				// A splash over any running slot 4 sound, including a vehicle clip, replaces it
				// and sets the volume to 0.4.
				_audioList[4].Stop();
                _audioList[4].clip = waterSplash_Clip;
                _audioList[4].Play();
                _audioList[4].volume = 0.4f;
                _audioList[4].loop = false;
            }
		}
    }


    //5
	void On_MusicThemeMainAudio(bool value, float vol, float tweenTime)
	{	
		// Guarded by the music flag instead of the effects flag, so muting effects leaves this
		// handler active.
		if (_isMusicOn)
		{
			if (value)
			{
				if (!_audioList[5].isPlaying)
				{
					_audioList[5].clip = musicMainTheme_Clip;
					_audioList[5].Play();
					_audioList[5].loop = true;
					_audioList[5].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[5], vol, _action);
			}
			else if (!value)
			{
				_audioList[5].Stop();
			}
		}
    }
    #endregion
    

	void OnStopAllGame_Audio()
	{
        // The loop stops before the last source in the list, so with exactly six sources the music
        // on slot 5 keeps playing. Neither flag is checked.
        for (int i = 0; i < _audioList.Length -1; i++)
        {
            if (_audioList[i].isPlaying)
            {
                _audioList[i].Stop();
            }
        }
    }


	void On_MotorCity_Audio( bool value,float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Slot 0 is shared with the crowd noise. If the crowd is already playing, the city
				// clip is not swapped in and only the volume changes; turning off fades out and
				// then stops, as the river handler does.
				if (!_audioList[0].isPlaying)
				{
					_audioList[0].clip = ModernCity;
					_audioList[0].Play();
					_audioList[0].loop = true;
					_audioList[0].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[0], vol, _action);
				
			}
			else if (!value)
			{
				System.Action _action = delegate
				{
					_audioList[0].Stop();
				};
				
				TweenAudioVolume(tweenTime, _audioList[0], 0f, _action);
			}
		}
	}

	void On_TrainSignaling_Audio(bool value,float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Shares slot 2 with the river, so a playing river clip is kept and only its
				// volume is retargeted.
				if (!_audioList[2].isPlaying)
				{
					_audioList[2].clip = TrainSignal;
					_audioList[2].Play();
					_audioList[2].loop = true;
					_audioList[2].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[2], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[2].Stop();
			}
		}
	}

	void On_President_Audio ( bool value,float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Stopping first makes the isPlaying check always pass, so this clip always
				// restarts from volume 0, even over another slot 4 sound. The party, police radio,
				// police siren and fire truck handlers use the same pattern.
				_audioList[4].Stop();

				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = President;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}
	
	void On_PartyCar_Audio(bool  value,  float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				_audioList[4].Stop();


				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = Disco;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}

	void On_PoliceRadio_Audio( bool value,float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				_audioList[4].Stop();

				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = Police01;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}

	void On_PoliceSiren_Audio(bool value, float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				_audioList[4].Stop();

				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = Police02;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}

	void On_FireTruckSiren_Audio(bool value, float vol, float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				_audioList[4].Stop();


				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = FireTruck;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}


	void On_ModernTrain_Audio(bool value, float vol , float tweenTime )
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				// With no Stop beforehand, a clip already playing on slot 4 is kept. This is the
				// only slot 4 sound set to loop.
				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = ModernTrain;
					_audioList[4].Play();
					_audioList[4].loop = true;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}

	void On_JetPlane_Audio (bool value, float vol , float tweenTime)
	{
		if (_is_Audio_ON)
		{
			if (value)
			{
				// Keeps an already playing slot 4 clip in the same way as the modern train, but
				// this clip plays once.
				if (!_audioList[4].isPlaying)
				{
					_audioList[4].clip = JetPlane;
					_audioList[4].Play();
					_audioList[4].loop = false;
					_audioList[4].volume = 0;
				}
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[4], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[4].Stop();
			}
		}
	}

	void On_Eagle_Audio (bool  value,float vol , float tweenTime)
	{
		if (_is_Audio_ON)
		{
			// Clears slots 0 to 3 as the creature roar does, then plays at pitch 1 with a fade up
			// from 0.
			if (_audioList[1].isPlaying)
			{
				_audioList[1].Stop();
			}
            if (_audioList[0].isPlaying)
            {
                _audioList[0].Stop();
            }
            
			if(_audioList[2].isPlaying)
			{
				_audioList[2].Stop();
			}    
			if(_audioList[3].isPlaying)
			{
				_audioList[3].Stop();
			}

            
			
			if (value)
			{
				_audioList[1].clip = Eagle;			
				_audioList[1].Play();
				_audioList[1].pitch = 1f;
				_audioList[1].loop = false;
				_audioList[1].volume = 0;
				
				System.Action _action = delegate { Debug.Log(string.Empty); };
				TweenAudioVolume(tweenTime, _audioList[1], vol, _action);
				
			}
			else if (!value)
			{
				_audioList[1].Stop();
				
			}
		}
	}


	
}
