/*
 * Logs a message, then raises CrossingEvents' player landing-from-jump event.
 */
using UnityEngine;

public class PlayerAnimationEventFunctions : MonoBehaviour {

	public void JustLanded()
	{
		Debug.Log("Just Landed Fired");
		CrossingEvents.OnPlayerLandingFromJump_AnimFunc();
	}
}
