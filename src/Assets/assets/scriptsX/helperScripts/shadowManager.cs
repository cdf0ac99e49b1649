using UnityEngine;

public class shadowManager : MonoBehaviour {
	/// <summary>
	/// We are casting a shadow right beneath the main player
	/// </summary>
	public Transform mainObj;
	Transform _tr;
	float yDis;
	float xDis;
	float zDis;
	/// <summary>
	/// The offset to mainObj is taken once, so the shadow follows the position only and never
	/// rotation or scale.
	/// </summary>
	void Start(){
		_tr=gameObject.transform;
		yDis=mainObj.position.y-_tr.position.y;
		xDis=mainObj.position.x-_tr.position.x;
		zDis=mainObj.position.z-_tr.position.z;
	}
	void Update(){
		_tr.position=new Vector3(
			mainObj.position.x-xDis,
			mainObj.position.y-yDis,
			mainObj.position.z-zDis);
	}
}
