/*
 * Runs the inherited touch update every frame and draws a label with the last position passed to
 * OnTBegin and a running count.
 */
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


	int touchCount = 0;
	string touchState = "None" ;
	Vector3 touchPos =Vector3.zero;
	void OnGUI()
	{

		OnGUITouch();


		GUI.Label(new Rect(420,320,300,300),touchPos.ToString() + "  " + touchCount.ToString());

	}

	/// <summary>
	/// Stores the position and adds one to the count that OnGUI shows.
	/// </summary>
	void OnTBegin(Vector2 pos)
	{


        touchPos = pos;
        touchCount++;

    }
	void testFunction()
	{

		touchCount++;
  
	}

}
