/*
 * Moves every active child tagged "wood" along one river direction with a coroutine loop. Start
 * picks the travel vector from RiverWaterDirection, derives the fast speed, and collects the logs
 * and the two end markers. startUp then launches the loop after a short delay, and the loop runs
 * until OnDisable clears Is_AnimRunning. Each frame every log gets a speed from the band its local
 * y falls in, and a log past the far band is snapped back to the opposite marker's y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class controls the moving trees and using coroutines to maintain performance
/// </summary>
public class RiverLaneManager : MonoBehaviour
{
    public List<Transform> TrunkListTransform;
    /// <summary>
    /// Gets one TreeTrunkManager appended per wood log in Start; unlike TrunkListTransform it is
    /// not recreated first.
    /// </summary>
    public List<TreeTrunkManager> TrunkListScript;


    // end marker points
    [HideInInspector]
    public Transform leftSideMarker, rightSideMarker;
    [HideInInspector]
    public bool Is_AnimRunning = false;

    public TOUCH_DIR RiverWaterDirection = TOUCH_DIR.LEFT; // defualt water direction used
    private float RiverSpeed = 0.1f;
    public float RiverNormalSpeed = 0.4f;
    /// <summary>
    /// Recomputed in Start as six times RiverNormalSpeed, so this initial value is replaced.
    /// </summary>
    private float RiverFastSpeed = 2.0f;
    private Vector3 RiverVectorDirection = Vector3.forward; // defualt water direction used
    private float _ySpeedArea = 0;
    private bool canMoveThis = false;

    #region variables used for multi speeds in adjacent lanes
    private bool _isStarted = false;
    private float startTime = 0, lastTime = 0;
    private float deltaTime = 0;
    #endregion

    private void Start()
    {
        if (RiverWaterDirection == TOUCH_DIR.LEFT)
        {
            RiverVectorDirection = Vector3.forward;
        }
        else if (RiverWaterDirection == TOUCH_DIR.RIGHT)
        {
            RiverVectorDirection = Vector3.back;
        }

        // assign river fast speed param with respect to normal speed speed
        RiverFastSpeed = (RiverNormalSpeed) * 6.0f;
        // Caps the fast speed. For example, a normal speed of 0.4 gives 2.4, and any normal speed
        // above 70 is clamped to 420.
        if (RiverFastSpeed > 420.0f)
        {
            RiverFastSpeed = 420;
        }
        getAllTreeTrunkInLane();

    }


    public void startUp()
    {
        Is_AnimRunning = true;
        // The loop begins 0.1 s later, and the flag is already true at that point, so its while
        // check passes.
        Invoke("StartRiverCoroutine", 0.1f);
    }


    private void OnDisable()
    {
        Is_AnimRunning = false;
        StopAllCoroutines();
    }

    void StartRiverCoroutine()
    {
        StartCoroutine(moveTreeTrunks());
    }
    /// <summary>
    /// Gathers all tree trunks in a child list to do the move action
    /// </summary>
    private void getAllTreeTrunkInLane()
    {
        TrunkListTransform = new List<Transform>();

        // Returns this object's own Transform plus its active descendants, so inactive logs are
        // not collected.
        Transform[] TreeList = GetComponentsInChildren<Transform>();

        foreach (var _trunk in TreeList)
        {
            if (_trunk.gameObject.CompareTag("wood"))
            {
                _trunk.gameObject.AddComponent<TreeTrunkManager>();
                TrunkListScript.Add(_trunk.GetComponent<TreeTrunkManager>());
                TrunkListTransform.Add(_trunk);
            }
            else if (_trunk.gameObject.CompareTag("end_of_river_left"))
            {
                // If several children carry the same marker tag, the last one in hierarchy order
                // is kept.
                leftSideMarker = _trunk;
            }
            else if (_trunk.gameObject.CompareTag("end_of_river_right"))
            {
                rightSideMarker = _trunk;
            }
        }
    }

    /// <summary>
    /// Snaps a log back to the entry marker's local y and keeps x and z. LEFT lanes restart at the
    /// right marker and RIGHT lanes at the left, so the matching marker must have been found in
    /// Start.
    /// </summary>
    private void resetThisTrunk(Transform _tr)
    {
        if (RiverWaterDirection == TOUCH_DIR.LEFT)
        {
            _tr.localPosition = new Vector3(_tr.localPosition.x, rightSideMarker.transform.localPosition.y,
                                                                 _tr.localPosition.z);
        }
        else if (RiverWaterDirection == TOUCH_DIR.RIGHT)
        {
            _tr.localPosition = new Vector3(_tr.localPosition.x, leftSideMarker.transform.localPosition.y,
                                                                    _tr.localPosition.z);
        }
    }



    IEnumerator moveTreeTrunks()
    {
        while (Is_AnimRunning)
        {
            if (!_isStarted)
                startTime = Time.time;
            deltaTime = Time.time - startTime;
            startTime = Time.time;

            foreach (var _tree in TrunkListTransform)
            {
                canMoveThis = false;

                if (RiverWaterDirection == TOUCH_DIR.LEFT)
                {
                    // LEFT bands in local y are (-0.021, 0.05] at normal speed, (0.05, 0.079]
                    // fast, below -0.02 fast, and above 0.079 reset. Branch order decides
                    // overlaps: y = -0.0205 passes the first test and gets normal speed. With a
                    // normal speed of 0.4, a log at y 0.06 moves at 2.4.
                    if (_tree.localPosition.y <= 0.05f && _tree.localPosition.y > -0.021f)
                    {
                        canMoveThis = true;
                        RiverSpeed = RiverNormalSpeed;
                    }
                    else if ((0.05f < _tree.localPosition.y) && (_tree.localPosition.y <= 0.079f))
                    {
                        canMoveThis = true;
                        RiverSpeed = RiverFastSpeed;
                    }
                    else if (_tree.localPosition.y < -0.02f)
                    {
                        canMoveThis = true;
                        RiverSpeed = RiverFastSpeed;
                    }
                    else if (_tree.localPosition.y > 0.079f)
                    {
                        canMoveThis = false;
                        resetThisTrunk(_tree);
                    }
                }
                else if (RiverWaterDirection == TOUCH_DIR.RIGHT)
                {
                    // RIGHT bands are [-0.04, 0.05) at normal speed, [-0.051, -0.04) or 0.05 and
                    // above fast, and below -0.051 reset to the left marker without moving this
                    // frame.
                    if (_tree.localPosition.y >= -0.04f && _tree.localPosition.y < 0.05f)
                    {
                        canMoveThis = true;
                        RiverSpeed = RiverNormalSpeed;
                    }
                    else if ((_tree.localPosition.y <= -0.04f && _tree.localPosition.y >= -0.051f)
                              || (_tree.localPosition.y >= 0.05f))
                    {
                        canMoveThis = true;
                        RiverSpeed = RiverFastSpeed;
                    }
                    else if (_tree.localPosition.y < -0.051f)
                    {
                        canMoveThis = false;
                        resetThisTrunk(_tree);
                    }
                }

                if (canMoveThis)
                {
                    // Translate works in the log's own local axes by default, and
                    // Time.smoothDeltaTime turns the speed into units per second.
                    _tree.Translate(RiverVectorDirection * Time.smoothDeltaTime * RiverSpeed);
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
