/*
 * Enables the TwAlphaBlack tween DelayTime seconds after Start, and LoadStartMenu loads the
 * game_startMenu scene whenever it is called.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

    public TweenAlpha TwAlphaBlack;

    public float DelayTime = 3f;
	
    void Start () 
	{
        Invoke("startBlack", DelayTime);
    }

    void startBlack()
    {
        TwAlphaBlack.enabled = true;
    }

    public void LoadStartMenu()
    {
        Application.LoadLevel("game_startMenu");
    }
}
