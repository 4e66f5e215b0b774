/*
 * Lets the player drag the on-screen analog stick and the grab, grind, kick and ollie buttons to
 * new places while the GUI is in edit mode, and keeps their offsets in PlayerPrefs.
 * InitializeEditMode must run first: it finds the controls under SkatingGUIHandler.UI_ELEMENTS_GO,
 * hooks their input delegates and builds the screen-scaled drag regions through UpdateEditMode.
 * The delegates only raise per-control touched flags. UpdateUIForEditMode then takes the latest
 * touch, clamps it into the allowed region, converts it to world space and stores it as the
 * control's offset from its recorded centre. Hand and layout methods flip the buttons' x scale,
 * rewrite the stored offsets and clear uiInitialized so centres are measured again.
 */
using UnityEngine;

public class SkatingEditModeHandler : MonoBehaviour
{
	private const int EDGE_RESTRICTION	= 50;
	
	/// <summary>
	/// Layout indices accepted by SetLayout; each selects the matching factor below.
	/// </summary>
	private const int LAYOUT_A			= 0;
	private const int LAYOUT_B			= 1;
	private const int LAYOUT_C			= 2;
	
	/// <summary>
	/// Multipliers for the preset button offsets in SetLayout; factor 0 leaves every button at its
	/// default position.
	/// </summary>
	private const float LAYOUT_A_FACTOR			= 0.0f;
	private const float LAYOUT_B_FACTOR			= 0.5f;
	private const float LAYOUT_C_FACTOR			= 1.0f;
	
	
	
	/****************/
	/* Editmode UI  */
	/****************/
	public static SkatingEditModeHandler INSTANCE = null;
	
	/// <summary>
	/// Latest touch position in screen pixels; it keeps its last value after all touches end.
	/// </summary>
	private UnityEngine.Vector3 inputPos;
	
	private Transform stick;
	private Transform stickBase;
	
	private GameObject UI_ELEMENTS_GO;
	
	/// <summary>
	/// Each GUI_INFO pairs a control's UIButton with its centre point, which is the origin that
	/// saved offsets are measured from.
	/// </summary>
	private GUI_INFO stickBaseGuiInfo;
	private GUI_INFO stickGuiInfo;
	
	/// <summary>
	/// These flags are raised by the input delegates and lowered only by UpdateUIForEditMode once
	/// no touches remain, so a drag lasts until every finger lifts.
	/// </summary>
	private bool isStickTouched = false;
	private bool isTouched = false;
	
	private Rect ButtonUIBlock;
	/// <summary>
	/// Screen-pixel region that the four buttons can be dragged within horizontally.
	/// </summary>
	private Rect ButtonEditBlock;
	private Rect UpperUIBlock = new UnityEngine.Rect(0, 380, 827, 100);
	
	/// <summary>
	/// Screen-pixel region that the analog stick can be dragged within horizontally.
	/// </summary>
	public Rect SideUIBlock;
	/// <summary>
	/// When false, the next UpdateUIForEditMode call re-measures every centre before it applies the
	/// saved offsets.
	/// </summary>
	public bool uiInitialized = false;
	public Rect BottomUIBlock;
	
	/// <summary>
	/// Screen size divided by the 480x320 reference layout; a 960x640 screen gives 2 and 2.
	/// </summary>
	private float EDIT_WIDTH_RATIO = 1;
	private float EDIT_HEIGHT_RATIO = 1;
	
	private GUI_INFO grabButtonInfo;
	private GUI_INFO grindButtonInfo;
	private GUI_INFO kickButtonInfo;
	private GUI_INFO ollieButtonInfo;
	
	private Transform grabButtonObject;
	private Transform grindButtonObject;
	private Transform kickButtonObject;
	private Transform ollieButtonObject;
	
	private bool isGrabTouched = false;
	private bool isGrindTouched = false;
	private bool isKickTouched = false;
	private bool isOllieTouched = false;
	
	
	
	/// <summary>
	/// Preconditions: SkatingGUIHandler.UI_ELEMENTS_GO is set and has the named children, each
	/// carrying a UIButton.
	/// </summary>
	public void InitializeEditMode()
	{
		INSTANCE = this;
		// Ratios are computed here and again in UpdateEditMode.
		EDIT_WIDTH_RATIO = Screen.width / 480f;
		EDIT_HEIGHT_RATIO = Screen.height / 320f;
		
		UI_ELEMENTS_GO = SkatingGUIHandler.UI_ELEMENTS_GO;
		
		//the directional stick
		Debug.Log (UI_ELEMENTS_GO.name);
		stick = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_analog_stick", false).transform;
		stickBase = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_analog_stick_base", false).transform;
		
		grabButtonObject = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_hud_grab", false).transform;
		grabButtonInfo = new GUI_INFO();
		grabButtonInfo.element = grabButtonObject.GetComponent<UIButton>();
		// A zero centre is a placeholder until UpdateUIForEditMode measures the real one.
		grabButtonInfo.centerPos = UnityEngine.Vector3.zero;
		grabButtonInfo.element.AddInputDelegate(GrabButtonDelegate);
		
		grindButtonObject = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_hud_grind", false).transform;
		grindButtonInfo = new GUI_INFO();
		grindButtonInfo.element = grindButtonObject.GetComponent<UIButton>();
		grindButtonInfo.centerPos = UnityEngine.Vector3.zero;
		grindButtonInfo.element.AddInputDelegate(GrindButtonDelegate);
		
		kickButtonObject = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_hud_kick", false).transform;
		kickButtonInfo = new GUI_INFO();
		kickButtonInfo.element = kickButtonObject.GetComponent<UIButton>();
		kickButtonInfo.centerPos = UnityEngine.Vector3.zero;
		kickButtonInfo.element.AddInputDelegate(KickButtonDelegate);
		
		ollieButtonObject = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_hud_ollie", false).transform;
		ollieButtonInfo = new GUI_INFO();
		ollieButtonInfo.element = ollieButtonObject.GetComponent<UIButton>();
		ollieButtonInfo.centerPos = UnityEngine.Vector3.zero;
		ollieButtonInfo.element.AddInputDelegate(OllieButtonDelegate);
		
		stickBaseGuiInfo = new GUI_INFO();
		stickBaseGuiInfo.element =  stickBase.GetComponent<UIButton>();
		stickBaseGuiInfo.centerPos = UnityEngine.Vector3.zero;
		stickBaseGuiInfo.element.AddInputDelegate(stickBaseButtonDelegate);
		
		stickGuiInfo = new GUI_INFO();
		stickGuiInfo.element = stick.GetComponent<UIButton>();
		stickGuiInfo.centerPos = UnityEngine.Vector3.zero;
		// UpdateEditMode follows so that the regions and uiInitialized are ready before the first
		// edit update.
		stickGuiInfo.element.AddInputDelegate(stickButtonDelegate);
		
		//set the default on init
		UpdateEditMode();
	}
	/**
		update the block depending of the hand selection
	*/
	public void UpdateEditMode()
	{
		// Ratios are read again so that a resolution or orientation change made after
		// initialization is picked up.
		EDIT_WIDTH_RATIO = Screen.width / 480f;
		EDIT_HEIGHT_RATIO = Screen.height / 320f;
		// The saved hand, with Right as the default, decides which side of the screen holds the
		// buttons.
		CONST.PLAYING_HAND = SkatingEditModeHandler.GetHandSettings();
		
		// For the right hand, buttons may move in x 280 to 480 and the stick in 0 to 200 of the
		// reference width. For the left hand these are mirrored.
		if (CONST.PLAYING_HAND == PlayingHand.Right) { 
			ButtonUIBlock = new UnityEngine.Rect(200, 0, 280, 320);
			ButtonEditBlock = new UnityEngine.Rect(280, 0, 200, 320);
		    SideUIBlock = new UnityEngine.Rect(0, 0, 200, 320);
		}
		else {
			ButtonUIBlock = new UnityEngine.Rect(0, 0, 280, 320);
			ButtonEditBlock = new UnityEngine.Rect(0, 0, 200, 320);
			SideUIBlock = new UnityEngine.Rect(280, 0, 200, 320);
		}
		// BottomUIBlock is not multiplied by the ratios below, so it stays in 480x320 reference
		// units.
		BottomUIBlock = new UnityEngine.Rect(0, 50, 480, 50);
		
		// Scales to real pixels: on 960x640 with the right hand, ButtonEditBlock becomes (560, 0,
		// 400, 640).
		ButtonUIBlock.x *= EDIT_WIDTH_RATIO;
		ButtonUIBlock.y *= EDIT_HEIGHT_RATIO;
		ButtonUIBlock.width *= EDIT_WIDTH_RATIO;
		ButtonUIBlock.height *= EDIT_HEIGHT_RATIO;
		
		ButtonEditBlock.x *= EDIT_WIDTH_RATIO;
		ButtonEditBlock.y *= EDIT_HEIGHT_RATIO;
		ButtonEditBlock.width *= EDIT_WIDTH_RATIO;
		ButtonEditBlock.height *= EDIT_HEIGHT_RATIO;
		
		SideUIBlock.x *= EDIT_WIDTH_RATIO;
		SideUIBlock.y *= EDIT_HEIGHT_RATIO;
		SideUIBlock.width *= EDIT_WIDTH_RATIO;
		SideUIBlock.height *= EDIT_HEIGHT_RATIO;
		
		//set the UI as not initialized so the offsets could be reset
		//just before the next update frame
		uiInitialized = false;
	}
	/// <summary>
	/// Discards every custom position for the given hand. Stored button offsets become zero and the
	/// buttons' x scale is set to 1 or -1. The stick gets zero for the right hand or
	/// CONST.LEFT_HAND_POSITION_OFFSET for the left. The hand is saved and UpdateEditMode clears
	/// uiInitialized, so centres are measured again on the next edit update.
	/// </summary>
	public void resetToDefaultHandPosition(PlayingHand hand)
	{		
		CONST.PLAYING_HAND = hand;
		
			
		if (CONST.PLAYING_HAND == PlayingHand.Right)
		{
			// Offsets are zeroed before centres are measured so that each centre describes the
			// unshifted position.
			grabButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			grindButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			kickButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			ollieButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_KICK_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_OLLIE_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_GRIND_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_GRAB_BUTTON, UnityEngine.Vector3.zero);
			
		    grabButtonInfo.centerPos = GetScaledCenterPoint(grabButtonInfo);
			grindButtonInfo.centerPos = GetScaledCenterPoint(grindButtonInfo);
			kickButtonInfo.centerPos = GetScaledCenterPoint(kickButtonInfo);
			ollieButtonInfo.centerPos = GetScaledCenterPoint(ollieButtonInfo);

			grabButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			grindButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			kickButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			ollieButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			
			
			
			// Stick offsets are saved first, then read back and applied, so what is shown matches
			// what is stored.
			SaveUIData (CONST.KEY_STICK_BASE_OFFSET, UnityEngine.Vector3.zero);
			SaveUIData (CONST.KEY_STICK_OFFSET,		UnityEngine.Vector3.zero);
			
			stickBaseGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_BASE_OFFSET) );
			stickGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_OFFSET) );
			
			stickBaseGuiInfo.centerPos = GetScaledCenterPoint(stickBaseGuiInfo); 
			stickGuiInfo.centerPos = GetScaledCenterPoint(stickGuiInfo);
			
		
		}else {
			
			grabButtonInfo.element.SetOffset(UnityEngine.Vector3.zero );
			grindButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			kickButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			ollieButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_KICK_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_OLLIE_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_GRIND_BUTTON, UnityEngine.Vector3.zero);
			SkatingEditModeHandler.SaveUIData (CONST.KEY_GRAB_BUTTON, UnityEngine.Vector3.zero);
			
			// In this branch, button centres are not measured here; the next UpdateUIForEditMode
			// call measures them because uiInitialized is cleared at the end.
			grabButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			grindButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			kickButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			ollieButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			
			// The stick is zeroed to measure its centre before the left-hand offset is stored and
			// applied.
			stickBaseGuiInfo.element.SetOffset(UnityEngine.Vector3.zero);
			stickGuiInfo.element.SetOffset(UnityEngine.Vector3.zero);
			
			stickBaseGuiInfo.centerPos = GetScaledCenterPoint(stickBaseGuiInfo);
			stickGuiInfo.centerPos = GetScaledCenterPoint(stickGuiInfo);
			
			SaveUIData (CONST.KEY_STICK_BASE_OFFSET, CONST.LEFT_HAND_POSITION_OFFSET);
			SaveUIData (CONST.KEY_STICK_OFFSET, 		CONST.LEFT_HAND_POSITION_OFFSET);
			
			stickBaseGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_BASE_OFFSET) );
			stickGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_OFFSET) );
		}
		
		SkatingEditModeHandler.SaveHandSettings(CONST.PLAYING_HAND);
	    UpdateEditMode();	
	}
	
	/// <summary>
	/// Multiplies the element's centre x and y by the UI root's local scale and leaves z unchanged.
	/// For example, centre (1, 2, 5) under root scale (0.5, 0.5, 1) gives (0.5, 1, 5). Callers zero
	/// the offset first so the centre is the base for later offsets.
	/// </summary>
	private UnityEngine.Vector3 GetScaledCenterPoint(GUI_INFO guiInfo)
	{
		return  new UnityEngine.Vector3(guiInfo.element.GetCenterPoint().x * UI_ELEMENTS_GO.transform.localScale.x, 
		                                                   guiInfo.element.GetCenterPoint().y * UI_ELEMENTS_GO.transform.localScale.y,
		                                                   guiInfo.element.GetCenterPoint().z);
	}
	
	/// <summary>
	/// Changes hand but keeps the saved button offsets. It flips the buttons' x scale, saves the
	/// hand and reapplies each stored offset. The stick is left alone; SyncStickWithHand handles
	/// it.
	/// </summary>
	public void setHandPosition(PlayingHand hand)
	{
		CONST.PLAYING_HAND = hand;
		
		if (CONST.PLAYING_HAND == PlayingHand.Right)
		{
			grabButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			grindButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			kickButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
			ollieButtonObject.localScale = new UnityEngine.Vector3(1,1,1);
		}else {
			grabButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			grindButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			kickButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
			ollieButtonObject.localScale = new UnityEngine.Vector3(-1,1,1);
		}
		
		SkatingEditModeHandler.SaveHandSettings(CONST.PLAYING_HAND);
		grabButtonInfo.element.SetOffset(GetUIData(CONST.KEY_GRAB_BUTTON) );
		grindButtonInfo.element.SetOffset(GetUIData(CONST.KEY_GRIND_BUTTON) );
		kickButtonInfo.element.SetOffset(GetUIData(CONST.KEY_KICK_BUTTON) );
		ollieButtonInfo.element.SetOffset(GetUIData(CONST.KEY_OLLIE_BUTTON) );
		UpdateEditMode();
	}
	/// <summary>
	/// Mirrors the stick's current offsets across x, then adds CONST.LEFT_HAND_POSITION_OFFSET in
	/// both branches. Then it measures the centres again and saves the result. For example, offset
	/// (2, 1, 0) with a left-hand offset of (3, 0, 0) becomes (-2, 1, 0) + (3, 0, 0) = (1, 1, 0).
	/// </summary>
	public void  SyncStickWithHand(PlayingHand hand )
	{

		UnityEngine.Vector3 tBasePos = stickBaseGuiInfo.element.offset;
		UnityEngine.Vector3 tPos = stickGuiInfo.element.offset;
		tBasePos.x *= -1;
		tPos.x *= -1;
		if(hand == PlayingHand.Right)
		{
			tBasePos += CONST.LEFT_HAND_POSITION_OFFSET;
			tPos += CONST.LEFT_HAND_POSITION_OFFSET;
			stickBaseGuiInfo.element.SetOffset(UnityEngine.Vector3.zero + tBasePos );
			stickGuiInfo.element.SetOffset(UnityEngine.Vector3.zero + tPos );
		}else
		{
			stickBaseGuiInfo.element.SetOffset(CONST.LEFT_HAND_POSITION_OFFSET + tBasePos);
			stickGuiInfo.element.SetOffset(CONST.LEFT_HAND_POSITION_OFFSET + tPos);
		}
		
		// Centres are measured here with the new offsets already applied.
		stickBaseGuiInfo.centerPos = GetScaledCenterPoint(stickBaseGuiInfo); 
		stickGuiInfo.centerPos = GetScaledCenterPoint(stickGuiInfo);

		SaveUIData (CONST.KEY_STICK_BASE_OFFSET, stickBaseGuiInfo.element.offset);
		SaveUIData (CONST.KEY_STICK_OFFSET, 		stickGuiInfo.element.offset);

	}
	
	/// <summary>
	/// Handles each edit-mode update. The first call after uiInitialized is cleared measures
	/// centres, then restores saved offsets. Later calls move whichever control is flagged as
	/// touched to the latest touch position and save its new offset.
	/// </summary>
	public void UpdateUIForEditMode()
	{
		if (!uiInitialized) 
		{
			uiInitialized = true;
			UnityEngine.Debug.Log ("Edit Mode initialized called...");
			
			//move all the layout to the center point
			stickBaseGuiInfo.element.SetOffset(UnityEngine.Vector3.zero );
			stickGuiInfo.element.SetOffset(UnityEngine.Vector3.zero );
			
			stickBaseGuiInfo.centerPos = GetScaledCenterPoint(stickBaseGuiInfo); 
			stickGuiInfo.centerPos = GetScaledCenterPoint(stickGuiInfo);
			
			stickBaseGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_BASE_OFFSET) );
			stickGuiInfo.element.SetOffset(GetUIData (CONST.KEY_STICK_OFFSET) );
			
			
			grabButtonInfo.element.SetOffset(UnityEngine.Vector3.zero );
			grindButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			kickButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			ollieButtonInfo.element.SetOffset(UnityEngine.Vector3.zero);
			
			grabButtonInfo.centerPos = GetScaledCenterPoint(grabButtonInfo); 
			grindButtonInfo.centerPos = GetScaledCenterPoint(grindButtonInfo);
			kickButtonInfo.centerPos = GetScaledCenterPoint(kickButtonInfo);
			ollieButtonInfo.centerPos = GetScaledCenterPoint(ollieButtonInfo);
			
			grabButtonInfo.element.SetOffset(GetUIData (CONST.KEY_GRAB_BUTTON) );
			grindButtonInfo.element.SetOffset(GetUIData (CONST.KEY_GRIND_BUTTON) );
			kickButtonInfo.element.SetOffset(GetUIData (CONST.KEY_KICK_BUTTON) );
			ollieButtonInfo.element.SetOffset(GetUIData (CONST.KEY_OLLIE_BUTTON) );
			
			
		}
		
		// Only the last touch in the list is kept, so with several fingers down the
		// highest-indexed one drives the drag.
		if (Input.touchCount > 0)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{	
				
				inputPos = Input.GetTouch(i).position;
				isTouched = true;
			}
		}else
		{
			// All flags drop when no touches remain, ending any drag; inputPos is kept.
			isTouched = false;
			isStickTouched = false;
			
			isGrabTouched = false;
			isGrindTouched = false;
			isKickTouched = false;
			isOllieTouched = false;
		}
		
		// Clamps y to between 7.5% and 80% of the screen height. On a 640-pixel screen, y 600
		// becomes 512 and y 20 becomes 48.
		float yVal = 0;
		if (inputPos.y / Screen.height > 0.8f)
		{
			yVal = 0.8f * Screen.height;
		}else if (inputPos.y / Screen.height < 0.075f)
		{
			yVal = 0.075f * Screen.height;
		}else
		{
			yVal = inputPos.y;
		}
		
		// The else-if chain moves at most one control per call, checking grab, grind, kick, ollie,
		// then the stick.
		if (isTouched)
		{
			if (isGrabTouched)
			{
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				// Outside the block, x is replaced by xMin when the touch is at or left of it and
				// by xMax otherwise. The clamped yVal is used in every case.
				if (ButtonEditBlock.Contains(inputPos))
				{
					// A depth of 10 is the distance from the render camera at which
					// ScreenToWorldPoint places the point.
					pos = grabButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(inputPos.x, yVal, 10)); 
				}else
				{
					if (inputPos.x <= ButtonEditBlock.xMin)
					{
						pos = grabButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMin, yVal, 10)); 
					}else
					{
						pos = grabButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMax, yVal, 10)); 
					}
				}
				
				//for the left hand, readjust the x
				UnityEngine.Vector3  adjustedPos = UnityEngine.Vector3.zero;
				// For the left hand, world x is negated before the centre is subtracted, matching
				// the buttons' -1 x scale.
				if (CONST.PLAYING_HAND == PlayingHand.Right)
				{
					adjustedPos =  pos  - grabButtonInfo.centerPos;
				}else
				{
					adjustedPos = new UnityEngine.Vector3(-pos.x,pos.y,pos.z )  - grabButtonInfo.centerPos;
					
				}
				// z is zeroed so the offset never changes the button's depth.
				adjustedPos.z = 0;
				
				grabButtonInfo.element.SetOffset(adjustedPos);
				// The offset is saved on every call while the drag continues, so releasing needs
				// no extra save.
				SkatingEditModeHandler.SaveUIData (CONST.KEY_GRAB_BUTTON, adjustedPos);
			}else if (isGrindTouched)
			{
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				if (ButtonEditBlock.Contains(inputPos))
				{
					pos = grindButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(inputPos.x, yVal, 10)); 
				}else
				{
					if (inputPos.x <= ButtonEditBlock.xMin)
					{
						pos = grindButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMin, yVal, 10)); 
					}else
					{
						pos = grindButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMax, yVal, 10)); 
					}
				}
				
				//for the left hand, readjust the x
				UnityEngine.Vector3  adjustedPos = UnityEngine.Vector3.zero;
				if (CONST.PLAYING_HAND == PlayingHand.Right)
				{
					adjustedPos =  pos  - grindButtonInfo.centerPos;
				}else
				{
					adjustedPos = new UnityEngine.Vector3(-pos.x,pos.y,pos.z )  - grindButtonInfo.centerPos;
					
				}
				adjustedPos.z = 0;
				
				grindButtonInfo.element.SetOffset(adjustedPos);
				SkatingEditModeHandler.SaveUIData (CONST.KEY_GRIND_BUTTON, adjustedPos);
			}else if (isKickTouched)
			{
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				if (ButtonEditBlock.Contains(inputPos))
				{
					pos = kickButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(inputPos.x, yVal, 10)); 
				}else
				{
					if (inputPos.x <= ButtonEditBlock.xMin)
					{
						pos = kickButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMin, yVal, 10)); 
					}else
					{
						pos = kickButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMax, yVal, 10)); 
					}
				}
				
				//for the left hand, readjust the x
				UnityEngine.Vector3  adjustedPos = UnityEngine.Vector3.zero;
				if (CONST.PLAYING_HAND == PlayingHand.Right)
				{
					adjustedPos =  pos  - kickButtonInfo.centerPos;
				}else
				{
					adjustedPos = new UnityEngine.Vector3(-pos.x,pos.y,pos.z )  - kickButtonInfo.centerPos;
					
				}
				adjustedPos.z = 0;
				
				kickButtonInfo.element.SetOffset(adjustedPos);
				SkatingEditModeHandler.SaveUIData (CONST.KEY_KICK_BUTTON, adjustedPos);
			}else if (isOllieTouched)
			{
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				if (ButtonEditBlock.Contains(inputPos))
				{
					pos = ollieButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(inputPos.x, yVal, 10)); 
				}else
				{
					if (inputPos.x <= ButtonEditBlock.xMin)
					{
						pos = ollieButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMin, yVal, 10)); 
					}else
					{
						pos = ollieButtonInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(ButtonEditBlock.xMax, yVal, 10)); 
					}
				}
				
				//for the left hand, readjust the x
				UnityEngine.Vector3  adjustedPos = UnityEngine.Vector3.zero;
				if (CONST.PLAYING_HAND == PlayingHand.Right)
				{
					adjustedPos =  pos  - ollieButtonInfo.centerPos;
				}else
				{
					adjustedPos = new UnityEngine.Vector3(-pos.x,pos.y,pos.z )  - ollieButtonInfo.centerPos;
					
				}
				adjustedPos.z = 0;
				
				ollieButtonInfo.element.SetOffset(adjustedPos);
				// The ollie branch also calls UpdateCollider after moving the button.
				ollieButtonInfo.element.UpdateCollider();
				SkatingEditModeHandler.SaveUIData (CONST.KEY_OLLIE_BUTTON, adjustedPos);
			}else if (isStickTouched)
			{
				
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				// The stick is clamped to SideUIBlock, and no left-hand negation is applied to it.
				if (SideUIBlock.Contains(new Vector2(inputPos.x, inputPos.y)))
				{
					pos = stickBaseGuiInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(inputPos.x, yVal, 10)); 
				}else
				{
					if (inputPos.x <= SideUIBlock.xMin)
					{
						pos = stickBaseGuiInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(SideUIBlock.xMin, yVal, 10)); 
					}else
					{
						pos = stickBaseGuiInfo.element.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(SideUIBlock.xMax, yVal, 10)); 
					}
				}
				
				//center
				UnityEngine.Vector3 offset = pos - stickBaseGuiInfo.centerPos;

				offset.z = 0; //the z should be zero
				
				//adjust
				stickBaseGuiInfo.element.SetOffset(offset);
				stickGuiInfo.element.SetOffset(offset);
				
				//set the offset as original;
				offset = pos - stickBaseGuiInfo.centerPos;

				offset.z = 0; //the z should be zero
				
				//save
				SaveUIData (CONST.KEY_STICK_BASE_OFFSET, offset);
				SaveUIData (CONST.KEY_STICK_OFFSET, offset);
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Resets to the saved hand's defaults, then shifts grab, grind and kick by the selected
	/// factor. Index 1 (0.5) gives grab (-0.5, 0, 0), grind (-1/3, 1/3, 0) and kick (0, 0.5, 0).
	/// Ollie stays at zero. An index outside 0 to 2 leaves the multiplier at 0, like layout A.
	/// </summary>
	public void SetLayout(int index)
	{
		Debug.Log ("set layout index" + index);
		float multiplier = 0;
		
		PlayingHand currHand = PlayingHand.Right; //default
		currHand = SkatingEditModeHandler.GetHandSettings();
		// The reset runs before the preset offsets, so earlier drags don't add to them.
		resetToDefaultHandPosition(currHand);
		
		switch(index)
		{
		case LAYOUT_A:
			
			multiplier = LAYOUT_A_FACTOR;
			
			break;
		case LAYOUT_B:
			
			multiplier = LAYOUT_B_FACTOR;
			
			break;
		case LAYOUT_C:
			
			multiplier = LAYOUT_C_FACTOR;
			
			break;
		}
		
		
		UnityEngine.Vector3 moveTo = new UnityEngine.Vector3(-multiplier,0,0);
		
		grabButtonInfo.element.SetOffset(moveTo);
		SaveUIData (CONST.KEY_GRAB_BUTTON, moveTo);
		
		// Grind sits on the diagonal at two-thirds of the factor on each axis.
		moveTo = new UnityEngine.Vector3(-(multiplier * 2f) / 3f, (multiplier * 2f) / 3f ,0);
		grindButtonInfo.element.SetOffset(moveTo);
		SaveUIData (CONST.KEY_GRIND_BUTTON, moveTo);
		
		moveTo = new UnityEngine.Vector3(0,multiplier,0);
		kickButtonInfo.element.SetOffset(moveTo);
		SaveUIData (CONST.KEY_KICK_BUTTON, moveTo);
		
		// The index is saved as given, even one outside the known layouts.
		PlayerPrefs.SetInt(CONST.KEY_UI_LAYOUT, index);
	}
	
	
	/**
		Key delegates for the left and right stick
	*/
	void stickBaseButtonDelegate(ref POINTER_INFO ptr )
	{
		// Touches are ignored unless SkatingGUIHandler.INSTANCE reports edit mode.
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		// Only DRAG and PRESS raise the flag; other events leave it as it is.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isStickTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isStickTouched = true;
		}
	}
	
	void stickButtonDelegate(ref POINTER_INFO ptr)
	{
		// The stick knob uses the same flag as its base, so touching either one moves both.
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isStickTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isStickTouched = true;
		}
	}
	
	/// <summary>
	/// Offsets are stored as Vector3 values under the CONST keys through PlayerPrefsX.
	/// </summary>
	public static void SaveUIData(string key, UnityEngine.Vector3 pos)
	{
		PlayerPrefsX.SetVector3(key, pos);
	}


	public static UnityEngine.Vector3 GetUIData(string key)
	{
		return PlayerPrefsX.GetVector3(key);
	}
	
	/// <summary>
	/// Any value other than Right is stored as Left.
	/// </summary>
	public static void SaveHandSettings(PlayingHand value)
	{
		Debug.Log("save settings " + value);
		if (value == PlayingHand.Right)
		{
			PlayerPrefs.SetInt(CONST.KEY_UI_PLAYING_HAND, ( int ) PlayingHand.Right );
		}else
		{
			PlayerPrefs.SetInt(CONST.KEY_UI_PLAYING_HAND, ( int ) PlayingHand.Left );
		}
	}
	
	public static PlayingHand GetHandSettings()
	{
		// Returns Right when no hand has been saved yet, because that is the GetInt default.
		return ( PlayingHand ) PlayerPrefs.GetInt(CONST.KEY_UI_PLAYING_HAND, ( int ) PlayingHand.Right );
	}

	
	/**
		Button touch delegates
	*/
	void GrabButtonDelegate(ref POINTER_INFO ptr)
	{
		// Each button delegate works like the stick delegates but sets its own button's flag.
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isGrabTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isGrabTouched = true;
		}
	}
	
	void GrindButtonDelegate(ref POINTER_INFO ptr)
	{
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isGrindTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isGrindTouched = true;
		}
	}
	
	void KickButtonDelegate(ref POINTER_INFO ptr)
	{
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isKickTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isKickTouched = true;
		}
	}
	
	void OllieButtonDelegate(ref POINTER_INFO ptr)
	{
		if (SkatingGUIHandler.INSTANCE.MODE != CONST.EDIT_MODE)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			isOllieTouched = true;
		}else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			isOllieTouched = true;
		}
	}
}
