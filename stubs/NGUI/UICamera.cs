// Stand-in of NGUI for Kingdom Crossing: UICamera and UIDragCamera, components the start menu only switches on and off
// (Behaviour.enabled). The host delivers input to the game's own handlers, so they do nothing else. Not NGUI's code.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
}
