using UnityEngine;

/// <summary>
/// Only an empty Start, so attaching this has no runtime effect.
/// </summary>
public class TreeBodyPhysics : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
}
