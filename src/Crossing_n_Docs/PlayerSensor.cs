/*
 * At Start, sets SensorSide from the object name (SensorBack as Up, SensorFront as DOWN; other
 * names leave it unchanged) and keeps IS_FREE false while a can_not_walk collider is inside the
 * trigger.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlayerSensor : MonoBehaviour
{
	
	public TOUCH_DIR SensorSide;
	private Transform _parent_transform;
	public bool IS_FREE = true;
	
	
	void Start ()
	{
		
		
		_parent_transform = this.transform.parent;
		
		switch (this.gameObject.name) {
		case "SensorRight":
			SensorSide = TOUCH_DIR.RIGHT;
			break;
		case "SensorLeft":
			SensorSide = TOUCH_DIR.LEFT;
			break;
		case "SensorBack":
			SensorSide = TOUCH_DIR.Up;
			break;
		case "SensorFront":
			SensorSide = TOUCH_DIR.DOWN;
			break;
		}
		
	}


	void OnTriggerEnter(Collider other){

	if (other.collider.gameObject.tag == "can_not_walk"){


IS_FREE = false;
		
		}

	}

	void OnTriggerExit(Collider other){

	if (other.collider.gameObject.tag == "can_not_walk"){


// One flag, not a count: leaving any can_not_walk collider sets it back to true even if another
// still overlaps.
IS_FREE = true;
		
		}


	}






}
