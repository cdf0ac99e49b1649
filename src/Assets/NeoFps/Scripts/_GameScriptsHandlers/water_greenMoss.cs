/*
 * A moss patch built on the floating-log bounce, using a 4-unit dip over 0.14 s. It skips the
 * landing event call because _isTreeTrunk is false. When enabled, it swings moss_obj back and
 * forth around its z axis for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///  this class will be attached to each tree trunk, inherits from TreeTrunkManager class
/// </summary>

public class water_greenMoss : TreeTrunkManager
{
    float yVelocity = 0.3f;
    float smoothTime = 0.3f;

    public bool MossRotattionAnimOn = true;
    public int maxZ_angle = 30;
    float anim_angleSpeed = 20;
    Vector3 endAngle, startAngle;
    public Transform moss_obj;

    #region by default
    public override void Awake()
    {
        float[] retvalues = initValues();
        goingDownRatio = retvalues[0];
        bounceDuration = retvalues[1];
        groundPos = transform.position;
        _isTreeTrunk = false;
        // moss_obj must be assigned before Awake, and its starting euler angles are the base that
        // every swing adds to.
        startAngle = moss_obj.eulerAngles;
    }

    public override void Start()
    {
        if (MossRotattionAnimOn)
        {
            StartCoroutine("RotateMoss");
        }

    }

    void bounceWaterMoss()
    {
        WoodTrunkBounc();
    }

    public override float[] initValues()
    {
        float[] _vals = new float[2]
         {
             4f, 0.14f
         };
        return _vals;
    }
    #endregion

    // rotate moss while animating
    IEnumerator RotateMoss()
    {
        while (true)
        {
            // PingPong keeps the added z angle between 0 and maxZ_angle. At 20 degrees per second
            // with a maximum of 30, one swing out and back takes 3 s.
            endAngle = new Vector3(startAngle.x, startAngle.y, startAngle.z + Mathf.PingPong(Time.time * anim_angleSpeed, maxZ_angle));
            moss_obj.transform.rotation = Quaternion.Euler(endAngle);

            yield return new WaitForEndOfFrame();
        }
    }
}
