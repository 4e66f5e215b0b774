/*
 * Drives the leaderboard screen. Start finds the profile, button, info and score containers inside
 * the prefab, wires button callbacks and controller navigation, scales the swipe rectangle, then
 * opens the online or local board according to the saved default. currentIndex selects a level,
 * combo or career board and is changed by the arrow buttons or by horizontal swipes in Update.
 * ShowLocalLB reads lists from SkatingScore, while ShowOnlineLB posts a form whose reply Callback
 * parses; both paths end in PopulateLB, which fills up to 15 row objects. currentState records
 * which board is showing and is changed only by SyncLB.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class LeaderBoardHandler : UIController {
	GameObject profileGO, buttonsGO, lbinfoGO,scoresGO;
	int trackIndex, currentIndex;
	PlayerProfile currentProfile;
	SpriteText expText;
	
	/// <summary>
	/// NotDefine is the starting value, so the first SyncLB call always sees a change of state and
	/// loads a board instead of only flipping a button.
	/// </summary>
	enum LBState { Online, Local,  NotDefine};
	LBState currentState = LBState.NotDefine;
	
	//---Track Buttons
	UIStateToggleBtn localBTN, onlineBTN;
	//---LB INFO
	SpriteText lbTypeText, worldRankText;
	
	
	UIStateToggleBtn lbToggleTitle, worldPlaceToggle;
	SpriteText lbTitleText, rankText;
	GameObject listGO;
	
	Vector3 titlePos = Vector3.zero;
	
	bool wasBtnCliecked;
	
	/// <summary>
	/// A swipe is tracked from TouchPhase.Began. swipeArea is written in reference pixels and
	/// scaled to the screen in Start.
	/// </summary>
	bool  startedTouch;
	Vector2 touchStartPoint, touchEndPoint;
	Rect swipeArea = new Rect(102, 65, 621, 350);
	
	
	/// <summary>
	/// hasSubmitted is set after any non-empty server reply, so later PullServerData calls from
	/// this screen send a score of 0. userRank holds the rank parsed from the latest reply, and
	/// PopulateLB writes it to rankText.
	/// </summary>
	bool hasSubmitted;
	int userRank;
	
	/// <summary>
	/// Number of stages the arrows cycle through. Indexes below CONST.TOTAL_LEVEL are levels, the
	/// index equal to it is the combo board, and higher indexes are career (see GetTitle).
	/// </summary>
	int MAX_STAGE = 8;
	
	string viewScoreURL = "https://scores.example/leaderboards/lb_skateparty_live/viewscore.php";
	
	/// <summary>
	/// PullServerData appends this to the uuid and sends only the MD5 of the pair.
	/// </summary>
	static string hashKey = "HASH_KEY_PLACEHOLDER";

	/// <summary>
	/// prefabName is assigned before base.Awake runs, so the base class sees this value.
	/// </summary>
	public override void Awake() {		
		//----1. Init Prefab
		prefabName = "LEADER_BOARD_";	
		
		base.Awake();
	}
	
	public override  void Start () {
		base.Start();
		// The profile is read first because ConfigProfile and the starting currentIndex both
		// depend on it.
		currentProfile = PlayerProfileManager.GetCurrentProfile();
		
	
	
		//---- 2. Config Containers
		profileGO	= Utils.FindChildByName(prefabGO, "PROFILE_INFO", false);
		buttonsGO	= Utils.FindChildByName(prefabGO, "BUTTONS", false);
		lbinfoGO	= Utils.FindChildByName(prefabGO, "LB_INFO", false);
		scoresGO	= Utils.FindChildByName(prefabGO, "SCORES", false);		
		
		//---START FROM CURRENT PROFILE TRACK INDEX
		currentIndex = currentProfile.LevelIndex;
		
		
		//---3.Config View
		ConfigProfile();
		// These Config calls must run before SyncLB below, which uses the toggles, rankText,
		// titlePos and listGO they set.
		ConfigButtons();
		ConfigLBInfo();
		ConfigScores();
		
		//--Swap Area
		swipeArea.x 		*= CONST.WIDTH_RATIO;
		// Converts the rect to device pixels. With a width ratio of 2, x 102 becomes 204 and width
		// 621 becomes 1242, so the check in Update compares screen positions.
		swipeArea.y 		*= CONST.HEIGHT_RATIO;
		swipeArea.width 	*= CONST.WIDTH_RATIO;
		swipeArea.height 	*= CONST.HEIGHT_RATIO;
		
		//---Set default setting of LB
		ToggleValue defaultValue =  (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_LB_DEFAULT, 1);
		// The saved value is read as an int, with 1 when the key is unset. Only ToggleValue.ON
		// opens the online board; any other value opens the local one.
		if (defaultValue == ToggleValue.ON)
			SyncLB(LBState.Online);
		else	
			SyncLB(LBState.Local);
			


		// The top bar is hidden only when mediation is implemented and the device is not a TV, but
		// the banner below is shown whenever mediation is implemented.
		if (DorbeBex.DorbeBexs.GetInstance ().MediationController.IsImplemented() && !isTV) {
			GameObject topbar = Utils.FindChildByName(prefabGO, "BLACK_TITLE", false);
			topbar.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);	
		}
		
		if (DorbeBex.DorbeBexs.GetInstance ().MediationController.IsImplemented()) {
			DorbeBex.DorbeBexs.GetInstance ().MediationController.ShowBannerAd ( );
		}
		
		// init navigation
		if(RRInput.AnyActiveController()){
			// A navigation item is preselected only when a controller is active, so touch play
			// starts with nothing highlighted.
			FindNextNav();
		}
		
	}
	
	
	/// <summary>
	/// Fills the name and EXP labels from currentProfile and keeps the EXP label in expText.
	/// </summary>
	protected override void ConfigProfile () {
		GameObject infoGO = null;
		SpriteText nameText = null;
		
		infoGO = Utils.FindChildByName(profileGO, "NAME", false);
		nameText = infoGO.GetComponent<SpriteText>();	
		nameText.Text = "NAME: "+currentProfile.Name;
	
		
		infoGO = Utils.FindChildByName(profileGO, "PTS", false);
		expText = infoGO.GetComponent<SpriteText>();	
		expText.Text = currentProfile.ExpPoint.ToString()+ " EXP";
		
	}
	
	void ConfigButtons () {
		// The saved previous scene decides whether Continue is shown. MAIN_MENU is the fallback
		// when nothing was saved.
		string prevName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
		
		GameObject childGO 	= null;
		GameObject backGO	= null;
		RRUIButton buttonScript	= null;	
		
    	UIStateToggleBtn stateScript = null;
		
		
		//--Load Back Btn

		childGO = Utils.FindChildByName(buttonsGO, "BTN_BACK", false); 
		backGO = childGO;
		buttonScript = childGO.GetComponent<RRUIButton>();
		buttonScript.scriptWithMethodToInvoke = this;
		buttonScript.methodToInvoke = "OnBack"; 

		GameObject selectGO = null;	
		childGO = Utils.FindChildByName(buttonsGO, "BTN_CONTINUE", false); 
		selectGO = childGO;
		buttonScript = childGO.GetComponent<RRUIButton>();
		buttonScript.scriptWithMethodToInvoke = this;
		buttonScript.methodToInvoke = "OnContinue"; 
		
			
		// At this point buttonScript still refers to the continue button, because the arrow
		// buttons reuse the variable only later.
		if (prevName == CONST.MAIN_MENU|| prevName == CONST.LEVEL_SELECTION) {
				buttonScript.SendMessage("Hide",true);
				//called from main menu or level selection
		}
		
		GameObject leftGO = null;
		childGO = Utils.FindChildByName(buttonsGO, "BTN_LEFT_ARROW", false);
		leftGO = childGO;
		buttonScript = childGO.GetComponent<RRUIButton>();	
		buttonScript.scriptWithMethodToInvoke = this;
		buttonScript.methodToInvoke = "OnPrevStage";
		
		GameObject rightGO = null;
		childGO = Utils.FindChildByName(buttonsGO, "BTN_RIGHT_ARROW", false);	
		rightGO = childGO;		
		buttonScript = childGO.GetComponent<RRUIButton>();	
		buttonScript.scriptWithMethodToInvoke = this;
		buttonScript.methodToInvoke = "OnNextStage";
		

		//----Track Toggle Btns
		
		GameObject gameCenterGO = null;
		
		GameObject onlineGO = null;
		childGO = Utils.FindChildByName(buttonsGO, "TOGGLE_ONLINE", false);
		onlineGO = childGO;		
		onlineBTN = childGO.GetComponent<UIStateToggleBtn>();	
		onlineBTN.scriptWithMethodToInvoke = this;
		onlineBTN.methodToInvoke = "OnOnline";
		
		GameObject localGO = null;
		childGO = Utils.FindChildByName(buttonsGO, "TOGGLE_LOCAL", false);
		localGO = childGO;		
		localBTN = childGO.GetComponent<UIStateToggleBtn>();	
		localBTN.scriptWithMethodToInvoke = this;
		localBTN.methodToInvoke = "OnLocal";		

		
		//------ Navgation Settings
		// 
		 // add continue to  back left for arrow / dpad left / mouse right / gamepad left                                              

		AddNavButton( selectGO, new GameObject[]{backGO}, null, new GameObject[]{rightGO}, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem );

		// add back to continue right for arrow / dpad right / mouse left / gamepad right                                         
		AddNavButton( backGO, null, new GameObject[]{selectGO}, new GameObject[]{leftGO}, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		                                                                                                            
		// add local online under left for arrow / dpad left / mouse right / gamepad left  
		AddNavButton( onlineGO, new GameObject[]{localGO}, new GameObject[]{gameCenterGO}, null, new GameObject[]{rightGO}, "OnOnline", NavigationAction.HighLightItem, NavigationAction.HighLightItem );                                                                                        
		// add online local right for arrow / dpad right / mouse left / gamepad right                                             
		AddNavButton( localGO, null, new GameObject[]{onlineGO}, null, new GameObject[]{rightGO}, "OnLocal", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		               
		// add left up for arrow / dpad up / gamepad up                 
		AddNavButton( leftGO, null, new GameObject[]{rightGO}, new GameObject[]{onlineGO}, new GameObject[]{backGO}, "OnPrevStage", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		// add right down for arrow / dpad down / gamepad down                                
		AddNavButton( rightGO, new GameObject[]{leftGO}, null, new GameObject[]{onlineGO}, new GameObject[]{selectGO, backGO}, "OnNextStage", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		
		// add gameCenter up/down for arrow / dpad up/down / mouse up/down / gamepad up/down
		AddNavButton( gameCenterGO, new GameObject[]{onlineGO}, null, null, new GameObject[]{rightGO}, "OnGameCenter", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
		

	}
	
	/// <summary>
	/// titlePos keeps the title's starting position, so SyncLB can shift the title left for the
	/// local board and restore it for online. The title toggle is made non-interactive, and the
	/// rank toggle starts hidden until the online board shows it.
	/// </summary>
	void ConfigLBInfo () {
		GameObject infoGO = null;
	 	
		infoGO = Utils.FindChildByName(lbinfoGO, "TEXT_LEVEL_TITLE", false);
		lbTitleText = infoGO.GetComponent<SpriteText>();	
		lbTitleText.Text = string.Empty;	
		titlePos = infoGO.transform.position;	
		
		
		infoGO = Utils.FindChildByName(lbinfoGO, "TEXT_RANK", false);
		rankText = infoGO.GetComponent<SpriteText>();	
		rankText.Text =  "0";			
	
		infoGO = Utils.FindChildByName(lbinfoGO, "TOGGLE_TITLE", false);
		lbToggleTitle = infoGO.GetComponent<UIStateToggleBtn>();	
		lbToggleTitle.controlIsEnabled = false;

		infoGO = Utils.FindChildByName(lbinfoGO, "TOGGLE_RANK", false);
		worldPlaceToggle = infoGO.GetComponent<UIStateToggleBtn>();	
		worldPlaceToggle.Hide(true);
		
	}
	
	
	void ConfigScores() {
		listGO = Utils.FindChildByName(scoresGO, "TOP_LIST", false);
		
		// Every row starts hidden; PopulateLB reveals only the rows it fills.
		listGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Row objects are found by their 1-based position name, "1" to "15", so list order becomes the
	/// displayed place. Every entry is cast to RecordTemplate. Rows past the end of the list stay
	/// hidden from the earlier SyncWithIndex broadcast. An empty list fills no rows but still
	/// writes userRank.
	/// </summary>
	void PopulateLB(ArrayList list) {
		
		GameObject recordGO = null;
		GameObject userName = null, score = null, date = null, rank = null;
		
		int length = list.Count;
		// A list of 20 fills rows 1 to 15, and a list of 3 fills rows 1 to 3.
		length = length>15?15:length;
		print("Length 0-> "+length);
		
		for (int i=0; i<length; i++) {
			RecordTemplate record = (RecordTemplate) list[i];
				print("Name: "+record.name+" index: "+i);
			
			recordGO = Utils.FindChildByName(listGO, (i+1).ToString(), false); 
			
			recordGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			
			rank = Utils.FindChildByName(recordGO, "1_PLACE", false);
			userName = Utils.FindChildByName(recordGO, "2_NAME", false);
			score = Utils.FindChildByName(recordGO, "3_HIGH_SCORE", false);
			date = Utils.FindChildByName(recordGO, "4_DATE", false);
			
			SpriteText text = null;
			text 		= (SpriteText) rank.GetComponent("SpriteText");
			// The place shown is the position in the list, not a value taken from the record.
			text.Text  = (i+1).ToString();
			
			text 		= (SpriteText) userName.GetComponent("SpriteText");
			text.Text  = record.name.ToString();			
			
			text 		= (SpriteText) score.GetComponent("SpriteText");
			text.Text  = record.score.ToString()+ " PTS";

			text 		= (SpriteText) date.GetComponent("SpriteText");
			text.Text  = record.date;
		
		}
		// userRank comes from the last server reply, so the local board also writes it, even
		// though rankText is hidden there.
		rankText.Text = userRank.ToString();
		
	}
	
	/// <summary>
	/// When the player is authenticated, opens the platform leaderboard for the current index. On
	/// iPhone without authentication it shows an alert; on other platforms it starts a login.
	/// CONST.lbIdIndex is indexed by currentIndex, which ranges from 0 to MAX_STAGE-1.
	/// </summary>
	void OnGameCenter () {
		PlaySoundById(UISound.CLICK_SOUND);
		wasBtnCliecked = true;
		
		if (DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated()) {
			
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ShowLeaderboard(CONST.lbIdIndex[currentIndex]);
			
		}	else if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
			DorbeBex.DorbeBexs.GetInstance().Alert.showAlertWithTitleMessageAndButton( EN_LANG.text_enable_gc, EN_LANG.text_enable_gc_body, "OK" );
		}	else {
			
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.Login();
			
		}
		
	}
	
	/// <summary>
	/// The activity view is disabled first. If a popup is open, the back press only closes it and
	/// no scene is loaded; otherwise the saved previous scene is loaded.
	/// </summary>
	void OnBack () {		
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0 );
		
		if (PopUpController.GetInstance().IsPopupActive()) {
			PopUpController.GetInstance().OnDone();
			return ;
		}
		
		
		if (!PopUpController.GetInstance().IsPopupActive ()) {
			PlaySoundById(UISound.BACK_SOUND);
			
			string prevName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
			
			StartCoroutine(LoadLevelByName(prevName));
		}
		else {
			PlaySoundById(UISound.LOCKED_SOUND);
		}
		
		
		
	}
	
	
	/// <summary>
	/// Clears the stored record before leaving. The game returns to the main menu only if that was
	/// the previous scene; from anywhere else it goes to level selection.
	/// </summary>
	void OnContinue () {
		
		SkatingScore.ResetRecord();
		
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0 );
		PlaySoundById(UISound.CONTINUE_SOUND);
			
		
		string prevName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
		if (prevName == CONST.MAIN_MENU) {
			StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
		}
		else {
			StartCoroutine(LoadLevelByName(CONST.LEVEL_SELECTION));
		}
		
	}
	
	void OnPrevStage() {
		PlaySoundById(UISound.CLICK_SOUND);
		
		// Adding MAX_STAGE before the modulo keeps the result non-negative: from 0, (0-1+8)%8
		// gives 7.
		currentIndex = (currentIndex-1+ MAX_STAGE) % MAX_STAGE;
		
		if (CONST.APP_TYPE == AppType.CARWASH) {
			// The carwash app skips indexes 1 to 3, so stepping back from 4 gives 3, which becomes
			// 0.
			if (currentIndex > 0 && currentIndex <4) currentIndex = 0;
		}
		
		
		if (currentState == LBState.Online) 
			ShowOnlineLB();
		else 
			ShowLocalLB();
		
	}
	
	void OnNextStage() {
		PlaySoundById(UISound.CLICK_SOUND);
		// Wraps at the end, so index 7 goes to 0.
		currentIndex = (currentIndex+1)%MAX_STAGE;
		
		if (CONST.APP_TYPE == AppType.CARWASH) {
			// Stepping forward from 0 gives 1, which jumps to 4 in the carwash app.
			if (currentIndex > 0 && currentIndex <4) currentIndex = 4;
		}
		
		if (currentState == LBState.Online) 
			ShowOnlineLB();
		else 
			ShowLocalLB();
	}

	
	/// <summary>
	/// Only the first touch is read. startedTouch is cleared at the first move inside swipeArea
	/// whose per-frame x delta exceeds CONST.LONG_SWIPE_DX, so one drag changes the stage at most
	/// once. A rightward move goes to the previous stage and a leftward move to the next; swipes
	/// are ignored while a popup is open.
	/// </summary>
	public override void Update () {
		
		if (Input.touchCount>0) {
			
			
			
			Touch touch = Input.touches[0];
			
			if (touch.phase == TouchPhase.Began) {
				startedTouch = true;
				touchStartPoint = touch.position;
				
			}
			
			if (touch.phase == TouchPhase.Canceled)	{
				startedTouch  = false;
			}
			
			if (touch.phase == TouchPhase.Moved && startedTouch) {
				
				if (swipeArea.Contains(touch.position)){
					
					
					if (Mathf.Abs(touch.deltaPosition.x) > CONST.LONG_SWIPE_DX && !PopUpController.GetInstance().IsPopupActive()) {
						startedTouch = false;
						
						if (touch.deltaPosition.x > 0) { 
							SendMessage("OnPrevStage");
						} else {
							SendMessage("OnNextStage");
						}
					}
				}
				
				
				
			}
		}
		
		
		
	}
	
	/// <summary>
	/// Level indexes use the upper-cased level title, and any title containing "Oceanside" is shown
	/// as OCEANSIDE VERT. The index equal to TOTAL_LEVEL gets the combo text, and anything above it
	/// gets the career text.
	/// </summary>
	string GetTitle () {
		if (currentIndex < CONST.TOTAL_LEVEL)
		{
			string title;
			if (EN_LANG.LEVEL_TITLE[currentIndex].Contains("Oceanside"))
			{
				title = "Oceanside Vert";
				title = title.ToUpper();
				
			}
			else {
				title = EN_LANG.LEVEL_TITLE[currentIndex].ToUpper();
			}
			return title;
		}
		else if (currentIndex == CONST.TOTAL_LEVEL) {
			return EN_LANG.BEST_COMBO_TEXT;
		}
		else {
			return EN_LANG.TOTAL_CAREER_TEXT;
		}
	}
	
	/// <summary>
	/// Pressing the toggle that is already active does not reload the board; the button is set back
	/// to ON instead.
	/// </summary>
	void OnOnline () {
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		if (currentState != LBState.Online)
			SyncLB(LBState.Online);
		else onlineBTN.SetToggleState("ON");
	}
	
	void OnLocal () {
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		if (currentState != LBState.Local)
			SyncLB(LBState.Local);
		else localBTN.SetToggleState("ON");
	}
	
	/// <summary>
	/// Shows or hides the rank widgets, sets the title toggle and the opposite button, and moves
	/// the title 0.38 units left for local or back to titlePos for online. The board is reloaded
	/// only when the state actually changes. currentState is written last so that the comparisons
	/// above still see the old state.
	/// </summary>
	void SyncLB (LBState state) {
		if (state == LBState.Online) {
			rankText.Hide(false);
			worldPlaceToggle.Hide(false);
			lbToggleTitle.SetToggleState("ONLINE");
			localBTN.SetToggleState("OFF");
			lbTitleText.transform.position = titlePos;
			
			if (currentState != state)
					ShowOnlineLB();
			else 
					onlineBTN.ToggleState();
		}
		
		else {	
			rankText.Hide(true);
			worldPlaceToggle.Hide(true);
			lbToggleTitle.SetToggleState("LOCAL");					
			onlineBTN.SetToggleState("OFF");
			lbTitleText.transform.position = new Vector3(titlePos.x-0.38f, titlePos.y, titlePos.z);
			
			if (currentState != state)
					ShowLocalLB();
			else
					localBTN.ToggleState();
			
		}
		currentState = state;
		
	}
	
	void ShowOnlineLB() {
		
		SyncWithIndex();
		
		// A stored 1 pulls data at once. A stored 0 (first visit) stores 1 and asks about
		// auto-submit, with OnAutoSubmitYes on yes and PullServerData on no, so either answer
		// fetches the board. Any other stored value does nothing.
		int permission = PlayerPrefs.GetInt(CONST.KEY_INTERNET_PERMISSION, 0);
		if (permission == 1) {
			//---1 Pull DB without update score
			PullServerData();
		} else if (permission == 0) {
			//---2 First Time Check If Permission Is Acquired
			
			PlayerPrefs.SetInt(CONST.KEY_INTERNET_PERMISSION, 1);
			PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.INTERNET_PERMISSION, EN_LANG.OPTION_TITLE, this, "OnAutoSubmitYes", "PullServerData");
			//Register method name to invoke
		}
	}
	
	/// <summary>
	/// Turns auto-submit on before pulling, so this request can already carry the current score.
	/// </summary>
	void OnAutoSubmitYes () {
		PlayerPrefs.SetInt(CONST.KEY_INTERNET_PERMISSION, 1);
		PlayerPrefs.SetInt(CONST.KEY_AUTO_SUBMIT, (int)ToggleValue.ON);
		
		PullServerData();
	}
	
	
	/// <summary>
	/// Picks the level, combo or career list from SkatingScore using currentIndex, the same split
	/// that GetTitle and PullServerData use.
	/// </summary>
	void ShowLocalLB() {
	
		
		
		SyncWithIndex();
		
		ArrayList list = new ArrayList();
		
		if (currentIndex < CONST.TOTAL_LEVEL)
			list = SkatingScore.GetLocalScore(currentIndex);
		else if (currentIndex == CONST.TOTAL_LEVEL) {
			list = SkatingScore.GetLocalCombo();
		} else {
			list = SkatingScore.GetLocalCareer();
		}
		
		
		PopulateLB(list);
		
		
	}
	
	/// <summary>
	/// Sets the title and hides every row before a board is filled, so rows from the previous stage
	/// never remain on screen.
	/// </summary>
	void SyncWithIndex () {
		lbTitleText.Text  = GetTitle();
		listGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	
	
	/// <summary>
	/// Posts the request and passes the reply to Callback through NetController. The CancelRequest
	/// timer of CONST.TIME_OUT is restarted first, and Callback stops it when a reply arrives. The
	/// score is sent only if auto-submit is on, the last played level matches currentIndex and
	/// nothing has been submitted yet; otherwise 0 is sent.
	/// </summary>
	void PullServerData() {
		rankText.Text = "0";
		
		PlayerPrefs.SetInt(CONST.KEY_INTERNET_PERMISSION, 1); //Internet Connection Now Allowed.
		
		CancelInvoke("CancelRequest");
		Invoke("CancelRequest", CONST.TIME_OUT);
		
		ToggleValue autoSubmit =  (ToggleValue) PlayerPrefs.GetInt(CONST.KEY_AUTO_SUBMIT, 1);
		int submitScore = SkatingScore.TOTAL_SCORE;
		
		// 3 Check Conditions
		if (autoSubmit == ToggleValue.OFF || SkatingScore.LEVEL_INDEX != currentIndex || hasSubmitted || SkatingScore.HAS_SUBMITTED) {
			// Example: with auto-submit on, LEVEL_INDEX 2, currentIndex 2 and no earlier submit,
			// TOTAL_SCORE is sent; after moving to index 3 the score sent is 0.
			submitScore = 0;   //--Try To Update
		}
		
		// The profile index is appended to the device id, so each profile on one device has its
		// own id: profile 1 sends the uuid followed by "1".
		string uuid = Utils.GetUUID();
		uuid +=  (currentProfile.ProfileIndex);
		
		
		
		// Only the uuid goes into the hash; name, score and the other form fields do not.
		string hash = string.Format ("{0}{1}", uuid, hashKey); //no score, no time
		hash = Encription.Md5Sum(hash);
		
		//---Submit Time
		DateTime now = DateTime.Now;
		
		
		
		
		WWW webDB = null;
		string url = viewScoreURL;
		WWWForm form = new WWWForm(); 
		
		string sendRequestTypeText = "score";
		
		// request_type follows the same index split as GetTitle: level score, combo or career.
		if (currentIndex < CONST.TOTAL_LEVEL) {
			//---Score Data
			sendRequestTypeText = "score";
		}
		else if (currentIndex == CONST.TOTAL_LEVEL) {
			//--- Combo Data
			sendRequestTypeText = "combo";
		} 
		else {
			//--- Career Data
			sendRequestTypeText = "career";
		} 
		
		print ((currentIndex+1).ToString()+ "&" + submitScore.ToString()+ "&"+hash +"&"+sendRequestTypeText+"&"+
				currentProfile.CareerPTS.ToString() + "&"+ SkatingScore.BEST_COMBO.ToString());
			
			
		form.AddField("uuid", uuid);
		form.AddField("name", currentProfile.Name);
		// The track number is sent 1-based, so currentIndex 0 is sent as "1".
		form.AddField("track", (currentIndex+1).ToString());
		form.AddField("score", submitScore.ToString());
		form.AddField("from", "iphone");
		
		form.AddField("career_score", currentProfile.CareerPTS.ToString());
		form.AddField("combo_score", SkatingScore.BEST_COMBO.ToString());
		form.AddField("hash", hash);
		form.AddField("sending_date", now.ToShortDateString());
		
		form.AddField("request_type", sendRequestTypeText);
		
		string deviceModel = SystemInfo.deviceModel ;
		
		form.AddField("device_type", deviceModel);
		 webDB = new WWW(url, form); 

		
		
		StartCoroutine(NetController.GetInstance().Call(webDB, Callback));
	}
	
	
	/// <summary>
	/// Any non-empty reply marks the score as submitted, even one that fails to parse. The text is
	/// split on '&lt;' and '&gt;' and used only when that gives exactly 5 parts: for example
	/// "&lt;12&gt;&lt;0,Bob,500,d1;0,Ann,400,d2&gt;" gives rank 12 and two rows. Parse errors are
	/// logged and the rows stay hidden. A null or empty reply shows the connection error popup.
	/// </summary>
	void Callback(WWW www) {
		CancelInvoke("CancelRequest");
		
		if (www != null && !string.IsNullOrEmpty(www.text)) {
			hasSubmitted = true;
			SkatingScore.HAS_SUBMITTED = true;
			Debug.Log(www.text);
			
			try
			{
				char[] separator2 = { '<', '>' };
				string[] strings2 = www.text.Split(separator2);
				Debug.Log("Array Length: " + strings2.Length);
				if (strings2.Length == 5)
				{
					string[] userRankString = strings2[1].Split(","[0]);
					this.userRank = int.Parse(userRankString[0]);
					Debug.Log(this.userRank.ToString());
					
					string[] scores = strings2[3].Split(";"[0]);
					ArrayList list = new ArrayList();
					
					foreach (string record in scores)
					{
						Debug.Log(record);
						string[] results = record.Split(","[0]);
			
						RecordTemplate recordT = new RecordTemplate();
						recordT.name = results[1];
						recordT.score = int.Parse(results[2]);
						recordT.date = results[3];
						
						
						list.Add(recordT);
						// Stops at 15 records, the number of rows PopulateLB can fill.
						if (list.Count == 15) break;
						
					}

					
					PopulateLB(list);
					
				}
			}
			catch (Exception ex)
			{
				Debug.Log(ex.Message);
			}
			
			
			
		}	else {
			if (www != null) Debug.Log(www.error);
			
			
			PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.CONNECTION_ERROR, EN_LANG.WARNING_TEXT, this, null, false); 
		}
		
		
		
	}
	
		
	/// <summary>
	/// Runs when the timer set in PullServerData fires before Callback stops it. It unlocks input,
	/// hides the activity view and cancels the network request.
	/// </summary>
	void CancelRequest() {
		
		UIManager.instance.UnlockInput(false);
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0 );
		NetController.GetInstance().CancelRequest();
	}
	
	/// <summary>
	/// Every handler bound here is unbound in OnDisableImpl, and the two lists must stay paired.
	/// </summary>
	protected override void OnEnableImpl () {	
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		
		RRInput.Instance.BindCancelEvent(OnControllerBack);	// d-pad left
		RRInput.Instance.BindDeviceBackEvent(OnControllerBack);  // android back
		
				
		PopUpController.onPopupOpen += OnPopupOpen;
		PopUpController.onPopupDone += OnPopupDone;
		DorbeBex.RRGameNetwork.OnNotAuthenticatedEvent += playerFailedToAuthenticate;
	}
	
	protected override void OnDisableImpl () {
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);	// d-pad left
		RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);  // android back
				
		PopUpController.onPopupOpen -= OnPopupOpen;
		PopUpController.onPopupDone -= OnPopupDone;		
		DorbeBex.RRGameNetwork.OnNotAuthenticatedEvent -= playerFailedToAuthenticate;
		
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0 );
		// Leaving the screen sets the shared flag, so later PullServerData calls send 0 for as
		// long as it stays set.
		SkatingScore.HAS_SUBMITTED = true;
		
		
	}
	
	private void playerFailedToAuthenticate ( ) {
	}
	
	private void alertButtonClicked( string text ) {
	}
	
	
	
	//XPERIA DIRECT
	bool m_localPopupOpend = false;
	
	UIButtonNavigation m_lastNav;
		
	/// <summary>
	/// Remembers the highlighted item and deselects it while a popup is open. If a controller is
	/// active, OnPopupDone restores that item, or finds a new one when none was remembered.
	/// </summary>
	void OnPopupOpen(){
		m_localPopupOpend = true;	
		
		m_lastNav = currentNav;
		ItemDeselect();
	}
		
	void OnPopupDone(){
		m_localPopupOpend = false;
		
		if(RRInput.AnyActiveController()){
			if(m_lastNav != null)
				SetNavBy(m_lastNav.owner);
			else
				FindNextNav();
		}
	}
	

	/// <summary>
	/// Dirty events are skipped; others act like the back button.
	/// </summary>
	void OnControllerBack(ref eInputEvent evt) {
		if(!evt.isDirty)
			OnBack();
	}
	
	/// <summary>
	/// The base close behaviour runs only when the current item is not a UIStateToggleBtn.
	/// </summary>
	protected override void OnGamePadClose(){
		if( CanUseCaurrentNav ){
			
			UIStateToggleBtn toogle = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if( toogle == null ){
				base.OnGamePadClose();
			}
		}
	}
	
	/// <summary>
	/// Calls the current item's registered callback name, such as OnBack or OnLocal, on this
	/// object.
	/// </summary>
	void OnItemSelect(ref eInputEvent evt){
		if( !evt.isDirty && CanUseCaurrentNav && CanBeActiveNav() ){
			SendMessage(currentNav.CallBack);
		}
	}
	
	/// <summary>
	/// Pressing Up on either arrow jumps to the active board's toggle instead of using the
	/// navigation table. Other moves follow the table: plain buttons are unhighlighted when left
	/// and highlighted when entered, while moving from one toggle to another selects the new
	/// toggle, so the board switches as the cursor moves.
	/// </summary>
	void OnChangeNavigation( RRInput.eInputNavigation direction, ref eInputEvent evt ){
		
		if( CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0 ){
			
			//CHECK TOGGLE
			if( (currentNav.CallBack == "OnPrevStage" || currentNav.CallBack == "OnNextStage") 
				&& direction == RRInput.eInputNavigation.Up ){
				
				SetUIControlState(currentNav.owner, false);
				
				if(currentState == LBState.Local)
					SetNavBy(localBTN.gameObject);
				else
					SetNavBy(onlineBTN.gameObject);
				
				return;          
			}
			
			
			UIButtonNavigation nextNav = GetNavigationObject( currentNav.owner, direction );
			if( nextNav != null){
					
				
				UIStateToggleBtn toggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if( toggle ){
				}else{
					SetUIControlState(currentNav.owner, false);
				}
				currentNav = nextNav;
				
				UIStateToggleBtn toggle2 = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if( toggle2 ){
					if( toggle ){
						OnItemSelect(ref evt);
					}
				}else{
					SetUIControlState(currentNav.owner, true);
				}
				
				
			}else{
				print("OnChangeNavigation -> "+direction+" no Nav!");
			}
		}
	}
	
	
	
		
}
