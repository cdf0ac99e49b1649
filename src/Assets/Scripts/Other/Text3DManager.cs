/*
 * Turns the object to match the main camera's rotation once, then restores its starting offset
 * from the camera at the end of every frame. It follows the camera's movement but not its later
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class Text3DManager : MonoBehaviour {
	Vector3 dis;
	
	void Start () 
	{

		gameObject.transform.rotation = Camera.main.transform.rotation;
		dis = Camera.main.transform.position - gameObject.transform.position;
		StartCoroutine("textAlign");
	}
	
	IEnumerator textAlign()
	{
		while (true)
        {
            transform.position = Camera.main.transform.position - dis;
            yield return new WaitForEndOfFrame();
        }
	}
}
