/*
 * Plays the small gold-coin particle effect, and a coin sound when audio is enabled, whenever the
 * static gold-coin FX event fires, listening only while enabled. Start reads the audio setting
 * once and caches this object's AudioSource. A true event starts looping particles; a false one
 * only turns looping off so the current particles play out.
 */
using UnityEngine;

public class GameFX_Manager : MonoBehaviour {

	[Header("Gold Coin FX")]
	public ParticleSystem GoldCoin_Small_FX;
	[Header("Audio")]
	public AudioClip Coin_soundClip;

	AudioSource _audioSource;

	GameDataManager _data;

	bool _is_Audio_ON = true;

	// Use this for initialization
	void Start () {
		
		_data = new GameDataManager ();
		_is_Audio_ON = _data.GetAllGameAudioSetting ();
		_audioSource = gameObject.GetComponent<AudioSource> ();
	}

	void OnEnable () {
		CrossingEvents.On_GoldCoin_FX01_2D += CrossingEvents_On_GoldCoin_FX01_2D;
	}

	void OnDisable () {
		CrossingEvents.On_GoldCoin_FX01_2D -= CrossingEvents_On_GoldCoin_FX01_2D;
	}

	void CrossingEvents_On_GoldCoin_FX01_2D (bool play)
	{
		if (GoldCoin_Small_FX != null && GoldCoin_Small_FX.gameObject != null) {
			if (play) {
				if (_is_Audio_ON) {
					_audioSource.clip = Coin_soundClip;
					_audioSource.loop = false;
					_audioSource.volume = .7f;
					_audioSource.Play();
				}
				GoldCoin_Small_FX.gameObject.SetActive (true);
				GoldCoin_Small_FX.loop = true;
				GoldCoin_Small_FX.Play ();
			} else {
				GoldCoin_Small_FX.loop = false;
			}
		} else {
			Debug.LogError ("No Gold Coin FX is Assigned");
		}
	}
}
