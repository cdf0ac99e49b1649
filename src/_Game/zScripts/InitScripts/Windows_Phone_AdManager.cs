/*
 * MonoBehaviour holding private width and height values, 480 and 80, with no methods.
 */
using UnityEngine;

  
public class Windows_Phone_AdManager : MonoBehaviour {
	
	int _width = 480;
	int _height = 80;
	
  
}
