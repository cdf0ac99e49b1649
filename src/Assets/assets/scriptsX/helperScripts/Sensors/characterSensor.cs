using UnityEngine;

public class characterSensor : MonoBehaviour {
	public Direction_Crossy SensorSide;
	//it has either none,left,right,back or front.
	public bool IS_FREE=true;
	//by default all sensors will be free
	void Start () {
		
	}
	//this only checks with rigidbody
	void OnTriggerEnter (Collider other)
	{
		//this is a giant black cube
		/// which defines the game area or game imaginary keyboard
		/// its a safety measure to check weather we are walking off or not
		if(other.collider.gameObject.tag=="can_not_walk"){
			// One bool, not a count. Any exit from a can_not_walk collider sets it back to true.
			IS_FREE=false;
			Debug.Log(collider.bounds.max);
			Debug.Log(other.collider.bounds.max);
		}
	}
	void OnTriggerExit (Collider other)
	{
		if(other.collider.gameObject.tag=="can_not_walk"){
			IS_FREE=true;
		}
	}
}
