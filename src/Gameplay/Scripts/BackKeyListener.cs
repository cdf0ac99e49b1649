using UnityEngine;

//------------------------
//      BackKeyListener : the phone's back key (Escape) fires CrossingEvents.OnBackKeyPress
//------------------------

public class BackKeyListener : MonoBehaviour {

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CrossingEvents.OnBackKeyPressFunc();
		}
	}
}
