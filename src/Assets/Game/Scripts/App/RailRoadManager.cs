/*
 * Runs a railroad crossing: every 3 seconds, while no train is passing, it lights the warning
 * light and flame particles, may whistle, and 1.4 s later sends a preloaded train along its
 * forward axis. When the train's tween completes, the warning is cleared, the train goes back to
 * its start and the timer starts again. The cycle only begins after startTrainEngine is called,
 * and stopTrainEngine ends it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class RailRoadManager : MonoBehaviour
{

    private ParticleSystem _flameParticle;
    private Light _flameLight;

    private GameObject _train;

    private bool Is_showingWarning;
    private bool Is_trainPassing;

	private bool _canPlayAudio;
    private Transform _parent;
    private Vector3 _parentVector3;
    /// <summary>
    /// Int tween id for this crossing's train, used by stopTrainEngine to complete and kill only
    /// its tween.
    /// </summary>
    private int trainTweenID;

    // Use this for initialization
    void Start()
    {
        // The train is parented to this object's parent, and its start point is set relative to
        // the parent's position.
        _parent = gameObject.transform.parent.transform;
        _flameParticle = gameObject.transform.GetComponentInChildren<ParticleSystem>();
        _flameLight = gameObject.transform.GetComponentInChildren<Light>();
        _flameLight.intensity = 0f;
        createTrain();
    }

    void OnDisable()
    {
        stopTrainEngine();
        StopAllCoroutines();
        CrossingEvents.On_OldTrainCanPlay -= new CrossingEvents.AudioEventGame(CrossingEvents_On_OldTrainCanPlay);
    }

    void OnEnable()
    {
        CrossingEvents.On_OldTrainCanPlay += new CrossingEvents.AudioEventGame(CrossingEvents_On_OldTrainCanPlay);
    }

    void CrossingEvents_On_OldTrainCanPlay(bool value, float volume, float tweenTime)
    {
        _canPlayAudio = value;
    }

    public void startTrainEngine()
    {
        // Started by name so that StopCoroutine("TrackTimer") can stop it.
        StartCoroutine("TrackTimer");
    }

    public void stopTrainEngine()
    {
        StopCoroutine("TrackTimer");
        HOTween.Complete(trainTweenID);
        HOTween.Kill(trainTweenID);
    }

    private IEnumerator TrackTimer()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(3);
            if (!Is_trainPassing)
            {
                ShowTrainComingWarning();
            }
        }
    }

    private void animateTrain()
    {
        _parentVector3 = new Vector3(_parent.position.x + 48, 27f, -900);
        _train.transform.parent = _parent;
        // Moves the train 1700 units along its forward direction in 1.6 s at constant speed; the
        // completion callback clears the warning and restarts the cycle.
        HOTween.To(_train.transform, 1.6f, new TweenParms().Prop("localPosition", _train.transform.localPosition + _train.transform.forward * 1700f).Ease(EaseType.Linear)
                                    .IntId(trainTweenID)
                                        .OnComplete(delegate()
                                        {
                                            StopTrainComingWarning();
                                        }));
    }

    private void createTrain()
    {
        _parentVector3 = new Vector3(_parent.position.x + 48, 27f, -900);
        _train = Instantiate(Resources.Load("sideWalks/railRoad/red_train", typeof(GameObject)),
                                                        _parentVector3, Quaternion.identity) as GameObject;
        // Combining the train object's hash with a fixed string hash gives an int id that is
        // different for each spawned train.
        trainTweenID = _train.gameObject.GetHashCode() + "trainAnim".GetHashCode();
        _train.transform.parent = _parent;

    }


    void ShowTrainComingWarning()
    {
        // Is_trainPassing keeps a new warning from starting while a train is on its way or
        // passing.
        if (!Is_trainPassing)
        {
            if (_canPlayAudio)
            {
                // The whistle plays only when the last On_OldTrainCanPlay event allowed audio.
                CrossingEvents.On_OldTrainWhistleFunc(true, 0.3f, 1f);
            }
            Is_trainPassing = true;
            _flameLight.intensity = 7;
            _flameParticle.Play();


            // Delays the train so the warning shows first.
            Invoke("animateTrain", 1.4f);// delay untill post is up 
        }
    }

    void StopTrainComingWarning()
    {
        if (Is_trainPassing)
        {
            // Stops any running timer so that only one TrackTimer runs after the restart below.
            StopAllCoroutines();
            _flameParticle.Stop();
            _flameLight.intensity = 0;
            // Puts the train back at the start point computed when it last left.
            _train.transform.position = _parentVector3;
            Is_trainPassing = false;
            if (gameObject.activeSelf)
            {
                StartCoroutine("TrackTimer");
            }
        }
    }

    IEnumerator AnimateLight()
    {
        while (true)
        {
            // Pulses the light between intensities 1 and 4.
            _flameLight.intensity = 3 * Mathf.Abs(Mathf.Cos(Time.time * 1.4f)) + 1;
            yield return new WaitForEndOfFrame();
        }
    }
}
