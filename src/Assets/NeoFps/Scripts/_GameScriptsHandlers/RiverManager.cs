/*
 * Holds a water body and can start an endless two-second yoyo tween of its local scale to z 1.1,
 * identified by the object's hash code string.
 */
using UnityEngine;
using Holoville.HOTween;

public class RiverManager : MonoBehaviour
{
    public Transform WaterBody;
    string waterBodyHashCode;
    // Use this for initialization
    void Start()
    {

    }

    void animateWater()
    {
        waterBodyHashCode = WaterBody.gameObject.GetHashCode().ToString();

        HOTween.To(
            WaterBody,
            2f, // in seconds
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1.1f)).Id(waterBodyHashCode).Loops(-1, LoopType.Yoyo)
            );
    }
}
