using UnityEngine;

/// <summary>
/// Holds four trigger sensors and copies their free state into public flags, which
/// CharacterManagerS reads when it picks a jump.
/// </summary>
public class SensorsHeadManager : MonoBehaviour {
	characterSensor LeftSensorS;
	//we get a reference to this script to check weather it has collided with 
	// a can_not_walk object or not
	characterSensor RightSensorS;
	//we get a reference to this script to check weather it has collided with 
	// a can_not_walk object or not
	characterSensor BackSensorS;
	//we get a reference to this script to check weather it has collided with 
	// a can_not_walk object or not
	characterSensor FrontSensorS;
	//we get a reference to this script to check weather it has collided with 
	// a can_not_walk object or not
	//
	// this will persist the calculated global characters and this sensor position
	//
	public bool LeftISFree=true;
	public bool RightISFree=true;
	public bool BackISFree=true;
	public bool FrontISFree=true;
	public Transform player;
	Vector3 distance;
	// Use this for initialization
	void Start () {
		// The child names must match exactly. A missing child leaves a null here, and the first
		// FixedUpdate then throws.
		LeftSensorS=transform.FindChild("left_sensor").GetComponent<characterSensor>();
		RightSensorS=transform.FindChild("right_sensor").GetComponent<characterSensor>();
		BackSensorS=transform.FindChild("back_sensor").GetComponent<characterSensor>();
		FrontSensorS=transform.FindChild("front_sensor").GetComponent<characterSensor>();
		// The offset is taken once here and reapplied every frame, so the head follows the
		// player's position but not its rotation. rotateSensors turns it instead.
		distance=player.position-gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position=player.position+distance;
	}
	//this method will update the sensor status.
	//isFree or not.
	void FixedUpdate () {
		LeftISFree=LeftSensorS.IS_FREE;
		RightISFree=RightSensorS.IS_FREE;
		BackISFree=BackSensorS.IS_FREE;
		FrontISFree=FrontSensorS.IS_FREE;
	}
	/// <summary>
	/// Called through SendMessage by the character's turns. The angle is in degrees around world
	/// up.
	/// </summary>
	void rotateSensors(float angle){
		gameObject.transform.Rotate(Vector3.up,angle);
	}
}
