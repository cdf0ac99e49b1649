/*
 * Drives the hint graphics and buttons of the game-over screen. Start checks whether the platform
 * uses a keyboard and hides the key sprites if it does not. It then starts endless pulsing tweens
 * that all share the id "hand_start_tween". The first player-touch event kills that id at once and
 * hides the sprites. The home and restart buttons share one _is_clicked flag, so only the first
 * press of either raises its event.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GameOverNGUI_Manager : MonoBehaviour 
{
	public UISprite HandSprite;
	public UISprite keyboardArrowSprite;
	public UISprite keyboard_WSDASprite;
	
	private Transform HandSprite_tr;
	private Transform keyboardArrow_tr;
	private Transform keyboard_WSDA_tr;
	private bool _is_clicked;
	private bool _isHand_clicked;
	
	private bool _is_PC = false;
	private void Start ()
	{
		
		// Windows editor and player, macOS player and MetroPlayerX86 count as keyboard platforms;
		// only there are the key transforms cached, which the PC branch of AnimateHandGesture_GO
		// needs.
		if(Application.platform == RuntimePlatform.MetroPlayerX86 || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			keyboardArrow_tr = keyboardArrowSprite.transform;
			keyboard_WSDA_tr = keyboard_WSDASprite.transform;
			
			_is_PC = true;
		}else
		{
			_is_PC = false;
			
			keyboard_WSDASprite.gameObject.SetActive(false);
			keyboardArrowSprite.gameObject.SetActive(false);
		}
		
		HandSprite_tr = HandSprite.transform;
		AnimateHandGesture_GO ();
		
		CrossingEvents.OnPlayerIsJustBeenTouched += CrossingEvents_OnPlayerIsJustBeenTouched;
	}
	
	private void OnDisable()
	{
		CrossingEvents.OnPlayerIsJustBeenTouched -= CrossingEvents_OnPlayerIsJustBeenTouched;
	}
	
	void CrossingEvents_OnPlayerIsJustBeenTouched()
	{
		// Runs once; later touches leave the sprites hidden.
		if(!_isHand_clicked)
		{
			_isHand_clicked = true;
			
			// Killing by id stops the hand and key tweens together; alpha is then set to 0 so no
			// sprite stays at a mid-tween value.
			HOTween.Kill("hand_start_tween");
			HandSprite.alpha = 0.0f;
			keyboard_WSDASprite.alpha = 0.0f;
			keyboardArrowSprite.alpha = 0.0f;
			
		}
		
	}
	public void OnHomeButtonGameOver()
	{
		if(!_is_clicked)
		{
			_is_clicked = true;
			
			CrossingEvents.OnHomeButtonGameOverFunc();
		}
	}
	
	public void OnRestartButtonGameOver()
	{
		if(!_is_clicked)
		{
			_is_clicked = true;
			
			CrossingEvents.OnRestartButtonGameOverFunc();
		}
		
		
	}
	
	
	
	
	private void AnimateHandGesture_GO()
	{

		// Loops(-1, Yoyo) repeats forever, each 0.4 s pass moving alpha to 0.7 and back; the scale
		// tween does the same to 1.35 on x and y.
		HOTween.To(HandSprite,
			0.4f,
			new TweenParms()
			.Prop("alpha", 0.7f)
			.Id("hand_start_tween")
			.Loops(-1, LoopType.Yoyo));
		
		
		Vector3 startPoint_scale = new Vector3(1.35f, 1.35f, 1f);
		HOTween.To(HandSprite_tr,
			0.4f,
			new TweenParms()
			.Prop("localScale", startPoint_scale)
			.Id("hand_start_tween")
			.Loops(-1, LoopType.Yoyo));	
		
		if(_is_PC)
		{
			Vector3 key_arrow_start_scale = new Vector3(1.15f, 1.15f, 1f);
			
			HOTween.To(keyboard_WSDASprite,
				0.4f,
				new TweenParms()
				.Prop("alpha", 0.7f)
				.Id("hand_start_tween")
				.Loops(-1, LoopType.Yoyo));
			
			HOTween.To(keyboardArrowSprite,
				0.4f,
				new TweenParms()
				.Prop("alpha", 0.7f)
				.Id("hand_start_tween")
				.Loops(-1, LoopType.Yoyo));	
			
			
			HOTween.To(keyboardArrow_tr,
				0.4f,
				new TweenParms()
				.Prop("localScale", key_arrow_start_scale)
				.Id("hand_start_tween")
				.Loops(-1, LoopType.Yoyo));		
			

			HOTween.To(keyboard_WSDA_tr,
				0.4f,
				new TweenParms()
				.Prop("localScale", key_arrow_start_scale)
				.Id("hand_start_tween")
				.Loops(-1, LoopType.Yoyo));	
			
			
			
		}
		
	}
	
	
	
}
