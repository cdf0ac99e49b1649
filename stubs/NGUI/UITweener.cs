// Stand-in of NGUI for Kingdom Crossing: UITweener, TweenAlpha, TweenScale. Enabling a tween plays it from the start:
// it waits `delay`, then over `duration` (engine time, Time.deltaTime in Update) moves its value linearly from `from`
// to `to`; at the end it disables itself and runs every onFinished delegate (in that order, as NGUI does, so a
// delegate may enable it again). Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// Engine seconds since the tween (re)started, delay included.
	float mElapsed = 0f;

	// Slack for the float sum of frame steps (60 steps of 1/60 make a little less than 1).
	const float TimeSlack = 0.0001f;

	void OnEnable ()
	{
		mElapsed = 0f;
	}

	void Update ()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay - TimeSlack) return;
		if (mElapsed < delay + duration - TimeSlack)
		{
			float factor = (mElapsed - delay) / duration;
			Sample(factor < 0f ? 0f : factor);
			return;
		}
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	// Back to the start: the start value is set and the delay counts again.
	public void ResetToBeginning ()
	{
		mElapsed = 0f;
		Sample(0f);
	}

	// Sets the tweened value for factor 0 (from) .. 1 (to).
	protected abstract void Sample (float factor);
}

// Fades the alpha of the UIWidget (UISprite, UILabel...) on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample (float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, factor);
	}
}

// Scales its object (transform.localScale).
public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void Sample (float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}
