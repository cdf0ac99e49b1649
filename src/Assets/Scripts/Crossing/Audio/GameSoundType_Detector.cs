/*
 * Reacts when its trigger collider meets an object tagged train_tile. A start trigger tells that
 * object canPlayTrainSignalAudio true and raises On_OldTrainCanPlayFunc with (true, 0.09, 0.08).
 * Any other trigger sends false and raises it with (false, 0, 1). River and street tiles are
 * matched but do nothing.
 */
using UnityEngine;

public class GameSoundType_Detector : MonoBehaviour {
	
	public bool IS_THIS_START_TRIGGER = false ;



	void Start () 
	{
            Invoke("StartAudio", 0.4f);
	}

    void StartAudio()
    {
    }
		

    void OnTriggerEnter (Collider other)
    {
		if (IS_THIS_START_TRIGGER)
		{
			switch( other.tag)
			{
			case "river_tile" :
				break;
			case "street_tile" :
				break;
			case "train_tile" :
                // DontRequireReceiver lets tiles without a canPlayTrainSignalAudio method pass
                // without an error.
                other.gameObject.SendMessage("canPlayTrainSignalAudio", true, SendMessageOptions.DontRequireReceiver);
				CrossingEvents.On_OldTrainCanPlayFunc(true,0.09f,0.08f);
					break;

			}

		}
		else if (!IS_THIS_START_TRIGGER)
		{
			switch( other.tag)
			{

			case "river_tile" :
				break;
				
			case "street_tile" :
				break;
				
			case "train_tile" :
                other.gameObject.SendMessage("canPlayTrainSignalAudio", false, SendMessageOptions.DontRequireReceiver);
				CrossingEvents.On_OldTrainCanPlayFunc(false,0f,1f);
					break;
			}
		}



     
    }
	
}
