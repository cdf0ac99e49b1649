using UnityEngine;

public class Test : TouchManagerLogic 
{
	
	void Start () 
	{

	}

	void Update () 
	{
		UpdateTouch();
	}


	int aa = 0;
	string touchState = "None" ;
	Vector3 t =Vector3.zero;
	void OnGUI()
	{

		OnGUITouch();


		GUI.Label(new Rect(420,320,300,300),t.ToString() + "  " + aa.ToString());

	}

	void OnTBegin(Vector2 pos)
	{


        t = pos;
        aa++;

    }
	void testFunction()
	{

		aa++;
  
	}

}
