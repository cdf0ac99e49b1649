using UnityEngine;
using System.Collections;

/// <summary>
///  this class will be attached to each tree trunk, the purpose is to bounc the trunk on landing on it
/// </summary>

public class TreeTrunkManager : MonoBehaviour
{
    protected bool _isTreeTrunk = true;
    protected float goingDownRatio = 8;
    public float bounceDuration = 0.15f;

    protected Vector3 groundPos;
    bool AnimatingUpDown = false;
    bool goingDown = false;

    protected float startBounceValue = 0;

    float startTime, _curTime;



    #region by default
    /// <summary>
    /// Defaults come through the virtual initValues, so subclasses change them by overriding it.
    /// The Awake position is the rest height every bounce returns to.
    /// </summary>
    public virtual void Awake()
    {
        float[] retvalues = initValues();
        goingDownRatio = retvalues[0];
        bounceDuration = retvalues[1];
        groundPos = transform.position;
    }

    public virtual void Start()
    {

    }

    /// <summary>
    /// this function returns the default values of this script,
    /// use it when you need to change some of these values from child class
    /// goingDownRatio: amount that the trunk go down
    /// bounceDuration: bounce down and up duration
    /// </summary>
    /// <returns></returns>
    public virtual float[] initValues()
    {
        float[] _vals = { goingDownRatio, bounceDuration };
        return _vals;
    }
    #endregion

    /// <summary>
    /// This function creates the bounce effect when player lands on a floating log
    /// </summary>
    protected void WoodTrunkBounc()
    {
        if (_isTreeTrunk)
            CrossingEvents.OnLandingOnFloatingWood_AudioFunc();

        // Snapping to rest height first makes a repeat landing start its dip from rest.
        transform.position = new Vector3(transform.position.x, groundPos.y, transform.position.z);
        startBounceValue = 0;

        goingDown = true;
        AnimatingUpDown = true;
        startTime = Time.time;
        StartCoroutine(animateBounce());
    }


    IEnumerator animateBounce()
    {
        while (AnimatingUpDown)
        {
            if (goingDown)
            {
                // The dip ends once its depth reaches goingDownRatio. The clock restarts so the
                // rise also runs from 0.
                if (startBounceValue >= goingDownRatio)
                {
                    startBounceValue = 0;
                    startTime = Time.time;
                    goingDown = false;
                }
            }

            // This is the fraction of bounceDuration elapsed. E.g. 0.075 s into 0.15 s gives 0.5.
            // Lerp clamps anything above 1.
            _curTime = (Time.time - startTime) / bounceDuration;

            if (goingDown)
            {
                // With the defaults the trunk sinks 8 units below rest over 0.15 s.
                startBounceValue = Mathf.Lerp(0, goingDownRatio, _curTime);
                float _y = groundPos.y - startBounceValue;
                transform.position = new Vector3(transform.position.x, _y, transform.position.z);

            }
            else if (!goingDown)
            {

                // Lerping from the current y eases toward rest rather than moving linearly. It
                // reaches groundPos.y exactly once the fraction reaches 1.
                startBounceValue = Mathf.Lerp(transform.position.y, groundPos.y, _curTime);

                transform.position = new Vector3(transform.position.x, startBounceValue, transform.position.z);

                if (startBounceValue >= groundPos.y)
                {
                    startBounceValue = 0;

                    AnimatingUpDown = false;
                    goingDown = false;

                    // The loop ends here because AnimatingUpDown is now false.
                    StopCoroutine("animateBounce");

                }

            }

            yield return new WaitForEndOfFrame();
        }
    }


}
