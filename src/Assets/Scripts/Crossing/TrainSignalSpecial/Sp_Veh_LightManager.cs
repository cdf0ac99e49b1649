/*
 * Reuses the inherited train signal lights as emergency lights. Awake marks the object as not a
 * train and takes the light animation speed from EmLightSpeed, and each enable turns the lights on
 * after EmLightDelayStart seconds.
 */
using UnityEngine;

public class Sp_Veh_LightManager : TrainSignalManager 
{
	[Header("Light Anim Setting")]
	public float EmLightSpeed = 12f;
	public float EmLightDelayStart = 0.2f;
	
	public override void Awake()
	{
		base.Awake();
		Is_ThisTrain = false;
		AnimSpeed_Light = EmLightSpeed;
	}

	public override void OnEnable()
	{		
		Invoke("start_EmergencyLightsAnim" ,EmLightDelayStart);
	}


	void start_EmergencyLightsAnim()
	{
		// Skips turning the lights on if the object is no longer active when the delayed call
		// runs.
		if (gameObject.activeInHierarchy)
		{
			TurnLightOn(true);
		}
	}
}
