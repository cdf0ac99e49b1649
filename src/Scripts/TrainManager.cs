/*
 * Train vehicle: flags itself as a train and skips the base movement coroutine.
 */
using UnityEngine;

public class TrainManager : VehicleManager {
	

	public override void Start () {

		_isThisTrain = true;
		_tr = gameObject.transform;

		StopAllCoroutines();
	
	}

	public override void OnEnable(){
	}

}
