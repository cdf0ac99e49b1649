using UnityEngine;

public class CharacterTopGameObjectScript : MonoBehaviour {
	/// <summary>
	/// The top game object is connected via hinge joint with the character.
	/// It only swings left right according to the movement of the player.
	/// So it enhances the overall quality of the game and is not mandatory 
	/// to include this gameObject
	/// </summary>
	void getKilledByCar(){
		// Each child and all of its descendants get the message. Objects without a getKilledByCar
		// method are skipped.
		foreach(Transform _child in transform)
			_child.BroadcastMessage("getKilledByCar",SendMessageOptions.DontRequireReceiver);
	}
	void OnTriggerEnter (Collider other)
	{
	}
}
