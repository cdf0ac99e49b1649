using UnityEngine;

public class CarManager : MonoBehaviour {
	
	
	private Transform _transform;
	
	// Use this for initialization
	void Start () {
		_transform = this.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Moves along its own right axis at 20 units per second, so the speed does not depend on
		// frame rate.
		_transform.position += (_transform.right *  Time.deltaTime * 20.0f);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag  == "Player"){
			other.gameObject.SendMessage("getKilledByCar");
			Debug.Log("player");
		}
	}
}
