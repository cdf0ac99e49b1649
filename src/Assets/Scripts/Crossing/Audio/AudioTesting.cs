/*
 * Holds two AudioClip fields that can be assigned in the Inspector and has no behaviour of its
 * own.
 */
using UnityEngine;

public class AudioTesting : MonoBehaviour {
	
	public AudioClip RiverStream_Clip;
	public AudioClip CityCrowd_Clip;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
