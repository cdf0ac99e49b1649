using UnityEngine;

public class StreetTrainManager : TrainSpawnManager {
    
	public override void createTrainVehicle()
	{
		int _random_vehicle = Random.Range(0,_gameManager.StreetTrainVehicleList.Count);	
		StartPosV3 = new Vector3(transform.position.x , transform.position.y, transform.position.z + _offSetZ);
		_train =  Instantiate( _gameManager.StreetTrainVehicleList[_random_vehicle] , StartPosV3,_QuaternionToSpawn) as GameObject;
		_train_tr = _train.transform;
		_train.transform.parent = this.transform; 
		StartPosV3 = _train.transform.localPosition;	
	}
	
	public override void setUpRandomValues()
	{
		// its from an offset 
		_offSetZ = 200f;
		
		// Reseeds Unity's global random state, which affects every other Random caller.
		Random.seed = Random.Range(1,1000);
		
		delayTime_f = Random.Range( 0.1f , 0.6f );
		
		// Int overload with an exclusive max: the speed is 428 to 677.
		vehicleSpeed = Random.Range(428 , 678);
		
		// it only turns on when the train trigger is activated, so it has to be min
		delayTime_f2 = 0.2f;
	}
}
