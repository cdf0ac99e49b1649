/*
 * Collects the TreeTrunkManager components under this object in Start, and stores which trunk
 * Transforms are currently first and last through plain getters and setters. The end points,
 * direction flag and speed are Inspector settings that this class does not read.
 */
using UnityEngine;

public class TreeRoadManager : MonoBehaviour
{
    public Transform LeftEndPoint, RightEndPoint;
    public bool Right_To_Left = true;
    public int Speed = 18;

    private TreeTrunkManager[] TreeTrunkArray;
    private Transform CurrentFirstTrunk;
    private Transform CurrentLastTrunk;

    // Use this for initialization
    void Start()
    {
        TreeTrunkArray = gameObject.transform.GetComponentsInChildren<TreeTrunkManager>();
    }

    public void setCurrentFirstTrunk(Transform _tr)
    {
        CurrentFirstTrunk = _tr;
    }

    public Transform getCurrentFirstTrunk()
    {
        return CurrentFirstTrunk;
    }

    public void setCurrentLastTrunk(Transform _tr)
    {
        CurrentLastTrunk = _tr;
    }

    public Transform getCurrentLastTrunk()
    {
        return CurrentLastTrunk;
    }
}
