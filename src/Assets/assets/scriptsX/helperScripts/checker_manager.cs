using UnityEngine;
using Holoville.HOTween;

public class checker_manager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Turns its own object off on the first Start, so the object's scripts stop updating until
		// something reactivates it.
		gameObject.SetActive(false);
	}
}
