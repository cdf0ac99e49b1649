/*
 * Deactivates then reactivates its object at start, firing OnDisable and OnEnable across its
 * hierarchy.
 */
using UnityEngine;

public class rootStaticObj : MonoBehaviour {

	void Start () {
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}
