using UnityEngine;

/// <summary>
/// Static event hub for power-ups. Every raise goes through a _Func method that skips the raise
/// when nobody is subscribed.
/// </summary>
public class PWR_Manager  {


	// call back functions delegate to check all the the functionality of the power ups
	public delegate void PWR_GameEvent();
	public delegate void PWR_EVENT(bool value);
	public delegate void PWR_PlayerMoveTo(TOUCH_DIR movingToward);
	
	
	/// <summary>
	/// On_RoadCross is called when we Cross eath St   
	/// </summary>
	public static event PWR_EVENT On_RoadCross;
	
	/// <summary>
	/// These events are static, so subscribers must unsubscribe, or they stay referenced after
	/// being destroyed.
	/// </summary>
	public static event PWR_EVENT On_Golden_StepActivated;
	
	public static event PWR_GameEvent On_PWR_AddGoldCoin;
	
	public static event PWR_EVENT On_Golden_Street;
	
	
	public static event PWR_EVENT On_Golden_Car;
	
	public static event PWR_EVENT On_Car_SlowDown;
	
	
	public static event PWR_EVENT On_Car_SpeedUp;
	
	
	public static event PWR_EVENT On_Car_Paused;
	
	
	public static event PWR_EVENT On_ScaleMushroom;
	
	public static event PWR_PlayerMoveTo On_PlayerMovment;
	
	public static void On_RoadCross_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_RoadCross !=null)
		{
			// Invoking an event with no subscribers throws NullReferenceException, hence the null
			// check in each _Func.
			On_RoadCross(_v);
		}
	}
	public static void On_Golden_StepActivated_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Golden_StepActivated !=null)
		{
			On_Golden_StepActivated(_v);
		}
	}
	
	public static void On_PWR_AddGoldCoin_Func()
	{
		// if there is one or more suscribers
		if(On_PWR_AddGoldCoin !=null)
		{
			On_PWR_AddGoldCoin();
		}
	}
	
	public static void On_Golden_Street_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Golden_Street !=null)
		{
			On_Golden_Street(_v);
		}
	}
	
	public static void On_Golden_Car_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Golden_Car !=null)
		{
			On_Golden_Car(_v);
		}
	}
	
	public static void On_Car_SlowDown_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Car_SlowDown !=null)
		{
			On_Car_SlowDown(_v);
		}
	}
	public static void On_Car_SpeedUp_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Car_SpeedUp !=null)
		{
			On_Car_SpeedUp(_v);
		}
	}
	
	public static void On_Car_Paused_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_Car_Paused !=null)
		{
			On_Car_Paused(_v);
		}
	}
	
	public static void On_ScaleMushroom_Func(bool _v)
	{
		// if there is one or more suscribers
		if(On_ScaleMushroom !=null)
		{
			On_ScaleMushroom(_v);
		}
	}
	
	public static void On_PlayerMovment_Func(TOUCH_DIR movingToward)
	{
		// if there is one or more suscribers
		if(On_PlayerMovment !=null)
		{
			On_PlayerMovment(movingToward);
		}
	}
}
