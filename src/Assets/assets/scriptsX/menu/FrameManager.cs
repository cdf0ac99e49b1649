using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Places the 3D menu pieces at world points taken from the camera viewport. The steps in
/// Func_ActionArr run one per physics step.
/// </summary>
public class FrameManager : MonoBehaviour {
	//this script is supposed to be 
	//attached to the camera, 
	//with this script, we are accessing the viewport to world co-ordinate system
	//these four bars are the side representatives of the Camera's frustrum
	public Transform Left_SideBar;
	public Transform Right_SideBar;
	public Transform Top_SideBar;
	public Transform Bottom_SideBar;
	//these two bars are the middle ones, they are the distinctive factor 
	//between a and w towns.
	public Transform MidVertical_SideBar;
	public Transform MidHorizontal_SideBar;
	//mind cross, which is the juction between the two central town bars.
	public Transform MidCross_SideBar;
	//Left Side Two Sides.
	public Transform LeftBotCor;
	//Right Side Two Sides
	public Transform RightBotCor;
	//Left Side Two Sides.
	public Transform LeftTopCor;
	//Right Side Two Sides
	public Transform RightTopCor;
	//for handling play and settings buttons
	public Transform PlayBTN;
	public Transform SettingBTN;
	public Transform HeroSelectionFontText3D;
	//play action for both play and settings button
	public Transform playActionBg;
	public Transform HeroSelectionBg;
	public Transform UnderConstruction;


	//bars between the walls.
	protected float _bar_w;
	//this is to identify the bar width, just in case.
	protected float _barCorner_w;//since this game is a square game
	public Camera MainCamera;
	//since all of our sub classes would require to manupluate some variable value
	//from their super class, we have set this value in the start method
	//here we will assign functions according to distinct scenes
	protected List<Action> Func_ActionArr;
	//must clarify wether this 3D char is part of the
	//prefab or not
	GameObject _selectedCharacter;
	GameDataManager _dataManager;
	string currentCharPath;
	bool underConstruction=true;
	//************************************//
	void Start () {
		//now get some details about the bars
		_bar_w=Left_SideBar.gameObject.collider.bounds.extents.x;
		_barCorner_w=LeftBotCor.gameObject.collider.bounds.extents.y;
		// The camera is hidden until AdjustAll_BGs turns it back on, so the layout is not seen
		// while it is still being placed.
		MainCamera.active=false;//hide the camera before
		populateActionList ();
		//adjust all the elements in their
		//default positions on the screen
		StartCoroutine ("CreateMenu");
	}
	//it will be overriden by the child classes according to the
	//distinctively developed elements, a unique frame of its own
	public virtual void populateActionList(){
		Func_ActionArr=new List<Action>{
			Adjust_MainFourBars,
			Adjust_MainTwoMiddleBars,
			Adjust_MainCornerAndMidCross,
			createTheCurrentCharacter,
			Adjust_actionBTNs,
			AdjustAll_BGs,
			ActivateCamera					
		};
	}
	//also all the changes through this method must be initiated
	//from the work completed/done in the Func_ActionArr
	void createTheCurrentCharacter(){
		//create a instance of game DataManager
		//fetch the currently selected player
		_dataManager=new GameDataManager();
		Quaternion _defaultRot=Quaternion.Euler(270,70,0);
		currentCharPath=_dataManager.GetSelectCurrentCharacter();
		// The hero goes 5 corner-widths right of and below viewport point (0.30, 0.8). For
		// example, _barCorner_w 2 moves it 10 units each way. Only the z of
		// HeroSelectionFontText3D is used.
		Vector3 _viewportTopLeftCorner=MainCamera.ViewportToWorldPoint(new Vector3(0.30f,0.8f,0));
		Vector3 defaultCharPos=new Vector3(_viewportTopLeftCorner.x+5*_barCorner_w,
		                                   _viewportTopLeftCorner.y-5*_barCorner_w,
		                                   HeroSelectionFontText3D.position.z);
		//create the characters
		_selectedCharacter=Instantiate(Resources.Load("GameHeros"+currentCharPath)
		                         ,defaultCharPos,
		                         _defaultRot) as GameObject;
		//we don't want our character to cast any shadow or
		//to let it bounce
		_selectedCharacter.layer=10;
		_selectedCharacter.transform.localScale=_selectedCharacter.transform.localScale*1.6f;
	}
	IEnumerator CreateMenu(){
		populateActionList ();
		// Waiting one physics step per action lets each step see the objects made by the steps
		// before it.
		for(int _i=0;_i<Func_ActionArr.Count;_i++){
			Func_ActionArr[_i].Invoke();
			//this step is required to allow the back end of unity
			// to get some breathing space to take care of all the new additions.
			//we don't know can frames be skip while just creating all of the menu out of nowhere
			//and since its mandatory, we need to allow some gap for the 
			//unity to think
			yield return new WaitForFixedUpdate();
		}
	}
	protected void Adjust_MainFourBars(){
		//get four points which we will be converting into world
		//from the viewport
		Vector3 vol_TopLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,.5f));
		Vector3 vol_TopRight=MainCamera.ViewportToWorldPoint(new Vector3(1,.5f));
		Vector3 vol_BottomMidPoint=MainCamera.ViewportToWorldPoint(new Vector3(.5f,0));
		Vector3 vol_TopMidPoint=MainCamera.ViewportToWorldPoint(new Vector3(.5f,1));

		Left_SideBar.position=new Vector3(vol_TopLeft.x+_bar_w,
		                                  vol_TopLeft.y,
		                                  Left_SideBar.position.z);
		Right_SideBar.position=new Vector3(vol_TopRight.x-_bar_w,
		                                   vol_TopRight.y,
		                                   Right_SideBar.position.z);
		// Top_SideBar is set at the bottom edge of the viewport, raised by _bar_w, and
		// Bottom_SideBar at the top edge, lowered by it.
		Top_SideBar.position=new Vector3(vol_BottomMidPoint.x,
		                                 vol_BottomMidPoint.y+_bar_w,
		                                 Top_SideBar.position.z);
		Bottom_SideBar.position=new Vector3(vol_TopMidPoint.x,
		                                    vol_TopMidPoint.y-_bar_w,
		                                    Bottom_SideBar.position.z);
	}
	void Adjust_MainTwoMiddleBars(){
		// 9/16 is viewport x 0.5625. MidCross and both backgrounds use the same point, so they
		// stay lined up with this bar.
		Vector3 vol_MidPointForVerticalS=MainCamera.ViewportToWorldPoint(new Vector3((9f/16f),0.5f));
		Vector3 vol_MidPointForHorizontalS=MainCamera.ViewportToWorldPoint(new Vector3(.5f,.5f));

		
		MidVertical_SideBar.position=new Vector3(vol_MidPointForVerticalS.x+_bar_w,
		                                         vol_MidPointForVerticalS.y,
		                                         MidVertical_SideBar.position.z);
		
		MidHorizontal_SideBar.position=new Vector3(vol_MidPointForHorizontalS.x,
		                                           vol_MidPointForHorizontalS.y,
		                                           MidHorizontal_SideBar.position.z);
	}
	protected void Adjust_MainCornerAndMidCross(){
		Vector3 vol_BottomLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,0));
		Vector3 vol_BottomRight=MainCamera.ViewportToWorldPoint(new Vector3(1,0));
		
		Vector3 vol_TopLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,1));
		Vector3 vol_TopRight=MainCamera.ViewportToWorldPoint(new Vector3(1,1));
		
		Vector3 vol_MidCross=MainCamera.ViewportToWorldPoint(new Vector3((9f/16f),0.5f));

		if(underConstruction){
			// Only y comes from the viewport, at a quarter of the height. x and z keep their scene
			// values.
			Vector3 vol_UnderConstruction=MainCamera.ViewportToWorldPoint(new Vector3(0.5f,0.25f));
			UnderConstruction.position=new Vector3(UnderConstruction.position.x,
			                                       vol_UnderConstruction.y,
			                                       UnderConstruction.position.z);
		}

		MidCross_SideBar.position=new Vector3(vol_MidCross.x+_bar_w,
		                                      vol_MidCross.y,
		                                      MidCross_SideBar.position.z);

		//place the corner of the town down below
		LeftBotCor.position=new Vector3(vol_BottomLeft.x+_barCorner_w,
		                                vol_BottomLeft.y+_barCorner_w,
		                                LeftBotCor.position.z);
			
		RightBotCor.position=new Vector3(vol_BottomRight.x-_barCorner_w,
		                                 vol_BottomRight.y+_barCorner_w,
		                                 RightBotCor.position.z);
		LeftTopCor.position=new Vector3(vol_TopLeft.x+_barCorner_w,
		                                vol_TopLeft.y-_barCorner_w,
		                                LeftTopCor.position.z);
		RightTopCor.position=new Vector3(vol_TopRight.x-_barCorner_w,
		                                 vol_TopRight.y-_barCorner_w,RightTopCor.position.z);
	}
	/// <summary>
	/// Same corner placement as Adjust_MainCornerAndMidCross, without the mid cross.
	/// </summary>
	protected void Adjust_MainCorner(){
		Vector3 vol_BottomLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,0));
		Vector3 vol_BottomRight=MainCamera.ViewportToWorldPoint(new Vector3(1,0));
		
		Vector3 vol_TopLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,1));
		Vector3 vol_TopRight=MainCamera.ViewportToWorldPoint(new Vector3(1,1));
		
		
		///place the corner of the town down below
		LeftBotCor.position=new Vector3(vol_BottomLeft.x+_barCorner_w,
		                                vol_BottomLeft.y+_barCorner_w,
		                                LeftBotCor.position.z);
		
		RightBotCor.position=new Vector3(vol_BottomRight.x-_barCorner_w,
		                                 vol_BottomRight.y+_barCorner_w,
		                                 RightBotCor.position.z);
		LeftTopCor.position=new Vector3(vol_TopLeft.x+_barCorner_w,
		                                vol_TopLeft.y-_barCorner_w,
		                                LeftTopCor.position.z);
		RightTopCor.position=new Vector3(vol_TopRight.x-_barCorner_w,
		                                 vol_TopRight.y-_barCorner_w,RightTopCor.position.z);
	}
	protected void Adjust_actionBTNs(){
		//we need to get the top right corner 3d object, 
		//now fetch the height of the topRight corner, divide it by two
		//and combine it with the height of the PlayBTN half as well.
		//now using the z-ray formula, convert the viewportosition to world position
		//time to subtract it with the corner height and the btn height from their
		//respective positions
		Vector3 vol_TopRight=MainCamera.ViewportToWorldPoint(new Vector3(1,1));
		//we have to get the right corner of screen's object and 
		Vector3 vol_RightSide=MainCamera.ViewportToWorldPoint(new Vector3(1,.5f));


		float button_offset_playBTN=PlayBTN.gameObject.collider.bounds.extents.x;
		float button_offset_settingBTN=SettingBTN.gameObject.collider.bounds.extents.x;
		// The button's half width is used as the x and the y offset. Example: _barCorner_w 2 and
		// extents 3 put it 7 units in from the top-right corner on each axis.
		PlayBTN.position=new Vector3(vol_TopRight.x-(2*_barCorner_w+button_offset_playBTN),
		                             vol_TopRight.y-(2*_barCorner_w+button_offset_playBTN),
		                             PlayBTN.position.z);
		// Settings sits on the right edge above mid-height, so y adds the offset where Play
		// subtracts it.
		SettingBTN.position=new Vector3(vol_RightSide.x-(2*_barCorner_w+button_offset_settingBTN),
		                                vol_RightSide.y+(button_offset_settingBTN+2*_barCorner_w),
		                                SettingBTN.position.z);

		//get the corner coordinates
		Vector3 vol_TopLeft=MainCamera.ViewportToWorldPoint(new Vector3(0,1));
		//arrange a default position from the viewport point.
		HeroSelectionFontText3D.position=new Vector3(vol_TopLeft.x+5*_barCorner_w,
		                                             vol_TopLeft.y-5*_barCorner_w,
		                                             HeroSelectionFontText3D.position.z);
	}
	protected void AdjustAll_BGs(){
		//this is default vector point for all the objects, you must adjust it accoridng to your liking
		Vector3 defaultConstant=MainCamera.ViewportToWorldPoint(new Vector3((9f/16f),0.5f));
		playActionBg.position=new Vector3(defaultConstant.x+_barCorner_w,defaultConstant.y,playActionBg.position.z);
		HeroSelectionBg.position=new Vector3(defaultConstant.x+_barCorner_w,defaultConstant.y,HeroSelectionBg.position.z);
		// The camera is shown here, one step before ActivateCamera raises its event.
		MainCamera.active=true;//show the camera
	}
	protected void ActivateCamera(){
		CrossingEvents.OnSetActiveCameraFunc ();
	}
}
