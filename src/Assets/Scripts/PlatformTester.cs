/*
 * Moves this object back and forth along world z: an endless yoyo tween takes it dis units toward
 * negative z over 3 seconds, then back.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlatformTester : MonoBehaviour {

		public float dis = 10f;
		private float f = 100;

		// Use this for initialization
		void Start () {
		

		
			HOTween.To(gameObject.transform,3f, new TweenParms().
				Prop("position", new Vector3(gameObject.transform.position.x,
					                             gameObject.transform.position.y,
					                             gameObject.transform.position.z - dis)).Loops(-1,LoopType.Yoyo));
		}
		
		// Update is called once per frame
		void Update () {

		}
}
