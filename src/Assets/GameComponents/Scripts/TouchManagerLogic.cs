/*
 * Turns editor mouse and keyboard input, or device touches, into swipe directions and reports them
 * by SendMessage to components on the same GameObject. UpdateTouch must be called every frame by
 * another component; its first call sets the minimum swipe distance from the screen width and
 * caches the main camera. In the editor, W, A, S and D set the direction that the next mouse
 * release reports; on a device the direction is chosen while a touch moves, from whichever axis
 * has moved farther past the threshold. GUITexture hit tests and a camera raycast add GUI and 3D
 * touch messages.
 */
using UnityEngine;

public class TouchManagerLogic : MonoBehaviour {
	
	Ray ray;
	/// <summary>
	/// Hit-tested on touch end on a device and on mouse down in the editor.
	/// </summary>
	public  GUITexture[] GUI_TextureTouch;
	private RaycastHit raycastHitInfo = new RaycastHit();
	/// <summary>
	/// Allows at most one GUI check per UpdateTouch call; cleared at the start of each call.
	/// </summary>
	private bool IsGuiTouch;
	private float startTime;
	private float timePassedPeriod;
	private bool ShowLineDebug;
	private float amountTimeToReset = 0.01f;
	private Vector3 _debugEndLinePosition = Vector3.zero;
	private string touchStatess = "None";
	private Vector2 Mouse2D = Vector2.zero;
    private Vector2 _delta = Vector2.zero;
	private TOUCH_DIR curSwipDirection = TOUCH_DIR.NONE; 
	private int touchCounter = 0;
    /// <summary>
    /// Public, but overwritten on the first UpdateTouch call.
    /// </summary>
    public float minSwipeDist ;
    private float _ySwipValue;
    private float _xSwipValue;

    private float swipeDistVerticalTest;
    private float swipeDistHorizontalTest;
    private float _currentSwipeDistHor = 0f;
    private float _currentSwipeDistVer = 0f;
    /// <summary>
    /// Where the current touch began; both swipe distances are measured from it.
    /// </summary>
    private  Vector2 startPos;

	protected Camera _mainCam;
    private bool ValuesHasBeenSet;
    /// <summary>
    /// Set by a key press so that the next mouse release keeps that direction instead of reporting
    /// NONE.
    /// </summary>
    bool gotNewDirection;
    bool backKeyPressed;
    /// <summary>
    /// Gates the ray only in the editor path; the device path casts on touch begin either way.
    /// </summary>
    public bool DO_RayCasting;
    /// <summary>
    /// Limits the device path to one ray per touch sequence until a touch ends.
    /// </summary>
    private bool touch3D_started;

    public void OnGUITouch()
    {
        GUI.Label(new Rect(20,20,400,300), "_currentSwipeDistVer " + _currentSwipeDistVer + "_currentSwipeDistHor " + _currentSwipeDistHor + "Dir" + curSwipDirection.ToString());
    }

	public void UpdateTouch()
	{
        if (!ValuesHasBeenSet)
        {
            ValuesHasBeenSet = true;
            // Integer division comes first, so a 1000 pixel wide screen gives 55 and the rounding
            // only converts an already whole value.
            minSwipeDist = Screen.width / 18;
            minSwipeDist = Mathf.RoundToInt(minSwipeDist);
            _mainCam = Camera.main;
        }

        if (IsGuiTouch) IsGuiTouch = false;

        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Mouse2D = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                SendMessage("OnTouchBegin", Mouse2D, SendMessageOptions.DontRequireReceiver);

                if (GUI_TextureTouch.Length > 0) CheckGUIMouseDown(Input.mousePosition, GUI_TextureTouch);
                if (DO_RayCasting) OnTouch3DBeginRay();
            }
            // Because of the else-if chain only one key counts per frame; Q sends a jump message
            // directly instead of setting a direction.
            if (Input.GetKeyDown(KeyCode.W))
            {
                curSwipDirection = TOUCH_DIR.Up;
                gotNewDirection = true;                
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                curSwipDirection = TOUCH_DIR.DOWN;
                gotNewDirection = true;
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                curSwipDirection = TOUCH_DIR.LEFT;
                gotNewDirection = true;
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                curSwipDirection = TOUCH_DIR.RIGHT;
                gotNewDirection = true;
            }
            else if (Input.GetKeyDown(KeyCode.Q))
            {               
                SendMessage("JumpOneUnit", TOUCH_DIR.RIGHT, SendMessageOptions.DontRequireReceiver);
            }
            // A release after a key press reports that key's direction; a plain click reports
            // NONE. gotNewDirection is cleared on both branches.
            if (Input.GetMouseButtonUp(0))
            {
                if (gotNewDirection)
                {
                    gotNewDirection = false;
                }
                else
                {
                    gotNewDirection = false;
                    curSwipDirection = TOUCH_DIR.NONE;
                }
                
                Mouse2D = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                SendMessage("OnTouchEnded", curSwipDirection, SendMessageOptions.DontRequireReceiver);
            }
            
        }
        else
        {
            if (Input.touches.Length > 0)
            {
                // Every touch this frame is handled, and they all share startPos, so a second
                // finger's Began moves the origin.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        if (!touch3D_started )
                        {
                            touch3D_started = true;
                            OnTouch3DBeginRay();
                        }
                        startPos = Input.GetTouch(i).position;
                        SendMessage("OnTouchBegin", Input.GetTouch(i).position, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Canceled)
                    {
                        SendMessage("OnTouchCanceled", Input.GetTouch(i).position, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {

                        // The two vectors differ only in y, so the magnitude is the absolute y
                        // difference: a start y of 100 and a current y of 40 give 60, with sign
                        // -1.
                        _currentSwipeDistVer = Mathf.RoundToInt((new Vector3(0, Input.GetTouch(i).position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude);
                        _ySwipValue = Mathf.Sign(Input.GetTouch(i).position.y - startPos.y);

                        _currentSwipeDistHor = Mathf.RoundToInt((new Vector3(0, Input.GetTouch(i).position.x, 0) - new Vector3(0, startPos.x, 0)).magnitude);
                        _xSwipValue = Mathf.Sign(Input.GetTouch(i).position.x - startPos.x);


                        // Comparisons are strict, so equal distances choose neither axis and the
                        // previous direction stays. With minSwipeDist 60, moving 80 up and 30
                        // right gives Up.
                        if (_currentSwipeDistVer > minSwipeDist && _currentSwipeDistVer > _currentSwipeDistHor)
                        {
                            // Swipe on the vertical axis
                            if (_ySwipValue > 0)
                            {
                                // Up swipe
                                curSwipDirection = TOUCH_DIR.Up;
                            }
                            else if (_ySwipValue < 0)
                            {
                                // Down swipe
                                curSwipDirection = TOUCH_DIR.DOWN;
                            }

                        }
                        else if (_currentSwipeDistHor > minSwipeDist && _currentSwipeDistHor > _currentSwipeDistVer)
                        {
                            if (_xSwipValue > 0)
                            {
                                curSwipDirection = TOUCH_DIR.RIGHT;
                            }
                            else if (_xSwipValue < 0)
                            {
                                curSwipDirection = TOUCH_DIR.LEFT;
                            }
                        }
                        else
                        { }

                        // Sent on every Moved phase, even below the threshold, carrying NONE or
                        // the last direction chosen.
                        SendMessage("OnTouchMoving", curSwipDirection, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        touch3D_started = false;
                        // Unlike the editor path, no direction is passed here; the distances and
                        // direction are then cleared for the next touch.
                        SendMessage("OnTouchEnded", SendMessageOptions.DontRequireReceiver);
                        _currentSwipeDistHor=0f;
                        _currentSwipeDistVer = 0f;
                        curSwipDirection = TOUCH_DIR.NONE;
                        if (GUI_TextureTouch.Length > 0) CheckGUI(Input.GetTouch(i).phase, Input.GetTouch(i).position, GUI_TextureTouch);
                    }

                }
            }
        }
	}

    
	private void CheckGUI(TouchPhase cur,Vector3 pos,GUITexture[] _GuiTexture)
    {
        if (!IsGuiTouch)
        {
            if (_GuiTexture.Length > 0)
            {
                IsGuiTouch = true;

                foreach (GUITexture curGUI in _GuiTexture)
                {
                    if (curGUI != null)
                    {
                        // Every texture hit gets its own message carrying its name.
                        if (curGUI.HitTest(pos))
                        {
                            if (cur == TouchPhase.Began)
                            {
                                SendMessage("OnTGuiBegin", curGUI.name, SendMessageOptions.DontRequireReceiver);
                            }
                            else if (cur == TouchPhase.Ended)
                            {
                                SendMessage("OnTGuiEnded", curGUI.name, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }
            }
        }
	}

    private void CheckGUIMouseDown(Vector3 mousePos, GUITexture[] _GuiTexture)
    {
        if (!IsGuiTouch)
        {

            IsGuiTouch = true;

            foreach (GUITexture curGUI in _GuiTexture)
            {
                if (curGUI != null)
                {
                    if (curGUI.HitTest(mousePos))
                    {

                        // A mouse down in the editor reports OnTGuiEnded, the same message a
                        // device sends on touch end.
                        SendMessage("OnTGuiEnded", curGUI.name, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
    // -- ray cast to knwo what 3d object got hit by the mouse
    private void OnTouch3DBeginRay()
    {
        // The RaycastHit is sent whether or not the cast hit anything; on a miss its collider is
        // null.
        ray = _mainCam.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out raycastHitInfo);
        SendMessage("OnTouch3DBegin", raycastHitInfo, SendMessageOptions.DontRequireReceiver);
    }
}
