/*
 * Keeps score and drives the trick HUD for a skating run. compute_base_score turns each trick key
 * into a name, a point value and a multiplier bump, and compute_trick_total folds these into a
 * live combo score scaled by speed and cut for repeats. check_tricklist banks the combo into the
 * total on a landing or drops it on a bail or reset, and Update then rolls the shown counters one
 * point per frame. add_to_msgQ shows, queues or drops messages by priority, and hide_text chains
 * the queued ones. Init must run before anything else, since it finds every UI element these
 * methods write to.
 */
using UnityEngine;
using System.Collections;

public class SkatingScoreHandler : MonoBehaviour
{
	/// <summary>
	/// Set only in Init, so it stays null until Init has run.
	/// </summary>
	public static SkatingScoreHandler INSTANCE = null;

    /// <summary>
    /// Read for isGrind, isBalance, spinCount and mySpeed, and told to release a grind or balance
    /// on a failed knob, so it must be assigned before the first Update.
    /// </summary>
    public SkatingEngine gScript;
    private GameObject UI_ELEMENTS_GO;
    private GameObject UI_TEXT_GO;

    /// <summary>
    /// Priority of the message now on screen. add_to_msgQ shows a new message only if its priority
    /// is at least this (or it is "Balance"), and hide_text and "balance_hide" drop it back to P1
    /// so the next message shows.
    /// </summary>
    private UIMSGPriority msgPriority;

    // TEXT ELEMENTS SCORING
    private SpriteText UIscore_total;
    private SpriteText UIscore_current;

    // TEXT ELEMENTS TRICK DISPLAY
    private SpriteText UItrick_new;
    private SpriteText UItrick_prev;

    private SpriteText UItime;
    private SpriteText UIbonus;
    private SpriteText UIopponent;
    private SpriteText UIopponent_score;

    // MESSAGE SYSTEM
    private GameObject UImessageGO;
    private SpriteText gainMessage;
    private SpriteText lostMessage;

    private SpriteText stanceText;
    private UIStateToggleBtn UIstance;
    private UIStateToggleBtn UImessage;
    private Transform UIbalance;
    private Transform UIknob;
    /// <summary>
    /// Transform of the same "UI_message_system" object as UImessage, used only to switch that
    /// object's renderer on and off.
    /// </summary>
    private Transform UImessage2;
    /// <summary>
    /// Captured from the timer label in Init and restart_game, and put back on the label each time
    /// "time" text is written.
    /// </summary>
    public Color color_timer;
    /// <summary>
    /// Banked score over the whole run, capped at 999999 and copied into SkatingScore.TOTAL_SCORE
    /// whenever a combo is banked.
    /// </summary>
    public int gTotalScore = 0;
    /// <summary>
    /// Value of the combo in progress: gBaseScore times gBaseMultiplier (capped at 99999), then
    /// scaled by speed unless the trick is a plant.
    /// </summary>
    private int gTempScore = 0;
    /// <summary>
    /// Sum of the penalized trick values in the current combo, truncated to int and capped at
    /// 999999; cleared when the combo is banked or reset.
    /// </summary>
    private int gBaseScore = 0;
    /// <summary>
    /// Sum of every increase_multiplier amount in the current combo. While it is 0 the live score
    /// is just the base score.
    /// </summary>
    private float gBaseMultiplier = 0f;
    private string gLastTrick = "none";
    private string gCurrentTrick = "none";
    /// <summary>
    /// Last trick as it appears on screen: spin prefix plus name, as built by format_string. The
    /// repeat checks compare this text, not the trick key.
    /// </summary>
    private string gTrickString = string.Empty;
    private string gLastTrickString = string.Empty;
    /// <summary>
    /// Raw trick key of the previous call, used only by check_trick_repeat.
    /// </summary>
    private string prevTrick = string.Empty;
    private int gRepeatCount = 0;

    // Rolling Rect vars
    private int cTotal = 0;
    private int cCurrent = 0;

    private bool isOkToRoll = false;

    // stats stuff
    private int trick_count = 0;
    /// <summary>
    /// Repeat level from 0 to 4, chosen in compute_base_score; it selects the point multiplier 1,
    /// 0.75, 0.5, 0.25 or 0.
    /// </summary>
    private int trick_repeat = 0;

    private int reset_counter = 0;

    /// <summary>
    /// Seconds a message stays up before hide_text runs.
    /// </summary>
    private float MSG_TIME_UP = 1.5f;

    // GUI text close up time
    private float msgTimer = 0f;

    private bool isCount = false;

    // BALANCE / GRIND
    private string knobDir = string.Empty;
    public float knobSpeed = 0f;
    /// <summary>
    /// Knob step per frame. balance_skater overwrites it every balance frame, so the 0.001 set here
    /// only holds before the first one.
    /// </summary>
    private float bi = 0.001f;

    public bool trick_landed = false;
    private PlayerProfile currentProfile;

    /// <summary>
    /// Balance stat from the player profile, read once in Init. It scales how fast the knob speed
    /// climbs toward its maximum.
    /// </summary>
    private float userProfileBalance;

    private bool isMessageShowing = false;

    private int repeatCount = 0;
    /// <summary>
    /// With this limit, is_repeating_trick turns true on the fourth call in a row with the same key
    /// (repeatCount reaches 0, 1, 2, then 3).
    /// </summary>
    private int repeatLimit = 3;

    /// <summary>
    /// Ring buffer of recent trick display strings for the repeat check. trickPoolIndex is the next
    /// slot to write, and only slots below it are scanned.
    /// </summary>
    private string[] trickPool = new string[CONST.REPEAT_POOL_SIZE];
    private string lastInfoMsg = string.Empty;
    private int trickPoolIndex = 0;

    #region Core Functions

    /// <summary>
    /// Initializes the skating score handler.
    /// </summary>
    public void Init()
    {
        // Later code reaches this handler through INSTANCE, so it is registered before any lookups
        // that could fail.
        INSTANCE = this;

        currentProfile = PlayerProfileManager.GetCurrentProfile();
        // Read once here. Changes to the profile's balance during the run are not seen by
        // balance_skater.
        userProfileBalance = currentProfile.Balance;

        UI_TEXT_GO = SkatingGUIHandler.UI_TEXT_GO;
        UI_ELEMENTS_GO = SkatingGUIHandler.UI_ELEMENTS_GO;

        // Each label is looked up by child name under the shared HUD roots from SkatingGUIHandler,
        // so renaming a child in the scene breaks this lookup.
        UIscore_total = Utils.FindChildByName(UI_TEXT_GO, "UI_score", false).GetComponent<SpriteText>();
        UIscore_current = Utils.FindChildByName(UI_TEXT_GO, "UI_current", false).GetComponent<SpriteText>();
        UItrick_new = Utils.FindChildByName(UI_TEXT_GO, "UI_trickname_new", false).GetComponent<SpriteText>();
        UItrick_prev = Utils.FindChildByName(UI_TEXT_GO, "UI_trickname_previous", false).GetComponent<SpriteText>();
        UItime = Utils.FindChildByName(UI_TEXT_GO, "UI_timer", false).GetComponent<SpriteText>();
        UIbonus = Utils.FindChildByName(UI_TEXT_GO, "UI_score_multiplier", false).GetComponent<SpriteText>();
        UIopponent = Utils.FindChildByName(UI_TEXT_GO, "UI_opponent", false).GetComponent<SpriteText>();

        UIstance = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_stance_system", false).GetComponent<UIStateToggleBtn>();
        UImessage = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_message_system", false).GetComponent<UIStateToggleBtn>();
        UIbalance = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_balance_bar", false).transform;
        UIknob = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_balance_bar_knob", false).transform;
        UImessage2 = Utils.FindChildByName(UI_ELEMENTS_GO, "UI_message_system", false).transform;

        // Initial UI States
        UIstance.controlIsEnabled = false;

        gTempScore = 0;
        gBaseScore = 0;
        gBaseMultiplier = 0f;
        gCurrentTrick = "none";
        gLastTrick = "none";
        gTrickString = string.Empty;
        gLastTrickString = string.Empty;

        cTotal = 0;
        cCurrent = 0;
        isOkToRoll = false;
        trick_landed = false;

        // Six zeros for the total and five for the combo, matching the widths format_string pads
        // to.
        UIscore_total.Text = "000000";
        UIscore_current.Text = "00000";
        UItrick_new.Text = string.Empty;
        UItrick_prev.Text = string.Empty;
        UItime.Text = "00:00";
        UIbonus.Text = string.Empty;
        UIopponent.Text = string.Empty;

        UIstance.SetToggleState("Regular");
        UImessage.SetToggleState("Disabled");

        // The balance bar, knob and message start hidden. toggle_button_state shows them when a
        // grind, balance or message needs them.
        UIbalance.GetComponent<Renderer>().enabled = false;
        UIknob.GetComponent<Renderer>().enabled = false;
        UImessage.GetComponent<Renderer>().enabled = false;

        // The timer label's starting colour becomes the colour display_text puts back on every
        // "time" update.
        color_timer = UItime.color;

        trick_count = 0;
        trick_repeat = 0;
        msgTimer = 0f;
        isCount = false;
        bi = 0.001f;
        knobSpeed = 0f;
    }

    /// <summary>
    /// Starts the skating score handler.
    /// </summary>
    public void StartGame()
    {
        // Resets only the widgets' look; scores and counters keep what Init or earlier play left
        // in them.
        UIstance.SetToggleState("Regular");
        UImessage.SetToggleState("Disabled");
        UIbalance.GetComponent<Renderer>().enabled = false;
        UIknob.GetComponent<Renderer>().enabled = false;
        UImessage.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Updates the skating score handler.
    /// </summary>
    private void Update()
    {
        const bool goalTrue = true;

        // The balance game is frozen while the pause menu is open, but the score roll below still
        // runs.
        if (CONST.GAME_STATE != GameState.PAUSE_MENU)
        {
            if ((gScript.isGrind == goalTrue) || (gScript.isBalance == goalTrue))
            {
                balance_skater();
            }
            else
            {
                // Off a grind or balance the knob goes back to x = 0, so the next balance starts
                // with balance_skater's random push off centre.
                UIknob.position = new Vector3(0, UIknob.position.y, UIknob.position.z);
            }
        }

		check_for_rolling();
    }

    /// <summary>
    /// Late updates the skating score handler.
    /// </summary>
    private void LateUpdate()
    {
    }
    #endregion

    #region Display & Convenience Functions

    /// <summary>
    /// Displays the opponent text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void display_opponent(string text)
    {
        // The label always starts with the "OPPONENT: " prefix.
        UIopponent.Text = "OPPONENT: " + text;
    }

    /// <summary>
    /// Displays the text.
    /// </summary>
    /// <param name="tempString">Temp string.</param>
    /// <param name="whichUI">Which ui.</param>
    public void display_text(string tempString, string whichUI)
    {
        // Picks the label by key; an unknown key changes nothing.
        switch (whichUI)
        {
            case "newtrick":
                UItrick_new.Text = tempString;
                break;
            case "prevtrick":
                UItrick_prev.Text = tempString;
                break;
            case "time":
                // The timer colour is restored first, so any colour change made elsewhere lasts
                // only until the next time update.
                UItime.color = color_timer;
                UItime.Text = tempString;
                break;
            case "score_current":
                UIscore_current.Text = tempString;
                break;
            case "score_total":
                UIscore_total.Text = tempString;
                break;
            case "multiplier":
                UIbonus.Text = tempString;
                break;
        }
    }

    /// <summary>
    /// Returns the total score.
    /// </summary>
    /// <returns>Total score</returns>
    public int get_total_score()
    {
        return gTotalScore;
    }

    /// <summary>
    /// Toggle button states.
    /// </summary>
    /// <param name="whichButton">Which UI button to affect</param>
    /// <param name="whatState">What state to set it to</param>
    public void toggle_button_state(string whichButton, string whatState)
    {
        // Unknown button keys are ignored. Only "stance" and the two message cases pass whatState
        // on to the widget.
        switch (whichButton)
        {
            case "stance":
                UIstance.SetToggleState(whatState);
                break;
            case "message_show":
                isMessageShowing = true;
                UImessage.SetToggleState(whatState);
                UImessage2.GetComponent<Renderer>().enabled = true;
                break;
            case "balance_show":
                // Marks that the balance bar has been shown for the current trick;
                // compute_base_score clears it.
                wasShowingBalance = true;
                UIbalance.GetComponent<Renderer>().enabled = true;
                UIknob.GetComponent<Renderer>().enabled = true;
                break;
            case "message_hide":
                isMessageShowing = false;
                UImessage.SetToggleState(whatState);
                UImessage2.GetComponent<Renderer>().enabled = false;
                break;
            case "balance_hide":
                // Hiding the balance bar also hides any message. It zeroes the knob speed and
                // drops the message priority to P1, so the next message of any priority shows at
                // once.
                toggle_button_state("message_hide", "Disabled");
                UIbalance.GetComponent<Renderer>().enabled = false;
                UIknob.GetComponent<Renderer>().enabled = false;
                knobSpeed = 0f;
                msgPriority = UIMSGPriority.P1;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Checks if the trick is a repeat.
    /// </summary>
    /// <param name="trickName">Trick name</param>
    private void check_trick_repeat(string trickName)
    {
        // Counts only back-to-back calls with the same key. Any other key in between resets the
        // count to 0.
        if (trickName == prevTrick)
        {
            repeatCount++;
        }
        else
        {
            repeatCount = 0;
        }

        prevTrick = trickName;
    }

    /// <summary>
    /// Determines if the user is currently repeating a trick.
    /// </summary>
    /// <returns>True/False</returns>
    public bool is_repeating_trick()
    {
        // True once repeatCount reaches repeatLimit. check_tricklist uses it only to play the
        // same-trick sound.
        return repeatCount >= repeatLimit;
    }
    
    /// <summary>
    /// Computes the base score.
    /// </summary>
    /// <param name="trickExecuted">Trick executed.</param>
    public void compute_base_score(string trickExecuted)
    {
        // A new trick clears the landed flag and the balance-shown mark before anything is scored.
        trick_landed = false;
        wasShowingBalance = false;

        // Tracks raw-key repeats for the voice cue. This is separate from the trick_repeat score
        // penalty worked out below.
        check_trick_repeat(trickExecuted);

        int tempTrickValue = 0;

        // Each case sets a base value and a name. Air grabs also add 3.5 to the multiplier; grinds
        // and manuals add 1.5 or 2 and ask for the balance bar. An unknown key scores 0 and keeps
        // the previous gCurrentTrick.
        switch (trickExecuted)
        {
            // RIGHT FACES
            case "trick1U":
                tempTrickValue = 25;
                gCurrentTrick = "ROCKET AIR";
                // increase_multiplier recomputes the live score at once, still using the old
                // gBaseScore; the call at the end of this method adds the new trick's value.
                increase_multiplier(3.5f);
                break;
            case "trick1D":
                tempTrickValue = 25;
                gCurrentTrick = "JAPAN";
                increase_multiplier(3.5f);
                break;
            case "trick1L":
                tempTrickValue = 25;
                gCurrentTrick = "JUDO";
                increase_multiplier(3.5f);
                break;
            case "trick1R":
                tempTrickValue = 25;
                gCurrentTrick = "STALEFISH";
                increase_multiplier(3.5f);
                break;
            case "trick1":
                tempTrickValue = 25;
                gCurrentTrick = "METHOD";
                increase_multiplier(3.5f);
                break;

            // LEFT FACES
            case "trick1GU":
                tempTrickValue = 20;
                gCurrentTrick = "AIRWALK";
                break;
            case "trick1GD":
                tempTrickValue = 20;
                gCurrentTrick = "BENIHANA";
                break;
            case "trick1GL":
                tempTrickValue = 20;
                gCurrentTrick = "NO COMPLY";
                break;
            case "trick1GR":
                tempTrickValue = 20;
                gCurrentTrick = "HAND-FLIP";
                break;
            case "trick1G":
                tempTrickValue = 15;
                gCurrentTrick = "BONELESS";
                break;

            // GRINDS
            case "trick2U":
                tempTrickValue = 20;
                gCurrentTrick = "NOSE GRIND";
                increase_multiplier(1.5f);
                // Queued at priority P3 as "Balance", which add_to_msgQ always shows at once and
                // leaves up without a timeout.
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trick2D":
                tempTrickValue = 20;
                gCurrentTrick = "5-0 GRIND";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trick2L":
                tempTrickValue = 20;
                gCurrentTrick = "NOSE SLIDE";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trick2R":
                tempTrickValue = 20;
                gCurrentTrick = "TAIL SLIDE";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trick2":
                tempTrickValue = 20;
                gCurrentTrick = "50/50";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;

            // FACE FLIPS
            case "trick3U":
                tempTrickValue = 30;
                gCurrentTrick = "NOLLIE KICKFLIP";
                break;
            case "trick3D":
                tempTrickValue = 25;
                gCurrentTrick = "IMPOSSIBLE";
                break;
            case "trick3L":
                tempTrickValue = 25;
                gCurrentTrick = "HEELFLIP";
                break;
            case "trick3R":
                tempTrickValue = 30;
                gCurrentTrick = "NOLLIE HEELFLIP";
                break;
            case "trick3":
                tempTrickValue = 25;
                gCurrentTrick = "KICKFLIP";
                break;

            // NOLLIE
            case "trick4U":
                tempTrickValue = 20;
                gCurrentTrick = "NOLLIE";
                break;

            // OLLIE
            case "trick4D":
                tempTrickValue = 5;
                gCurrentTrick = "OLLIE";
                break;

            // SHOVE IT BS/FS
            case "trick4L":
                tempTrickValue = 10;
                gCurrentTrick = "SHOVE-IT BS";
                break;
            case "trick4R":
                tempTrickValue = 10;
                gCurrentTrick = "SHOVE-IT FS";
                break;

            // OLLIE
            case "ollie":
                tempTrickValue = 5;
                gCurrentTrick = "OLLIE";
                break;

            // MANUALS
            case "trickBU":
                tempTrickValue = 20;
                gCurrentTrick = "NOSE MANUAL";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trickBD":
                tempTrickValue = 20;
                gCurrentTrick = "MANUAL";
                increase_multiplier(2f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trickBL":
                tempTrickValue = 20;
                gCurrentTrick = "EGG PLANT";
                increase_multiplier(2f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
            case "trickBR":
                tempTrickValue = 20;
                gCurrentTrick = "HAND PLANT";
                increase_multiplier(1.5f);
                add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
                break;
        }

        // trick_count was 0 for the first trick of a combo. From the second trick on, the string
        // still in gTrickString is moved into the previous-trick slot.
        trick_count++;

        if (trick_count > 1)
        {
            gLastTrick = gTrickString;
            display_text(gTrickString, "prevtrick");
        }

        // Saved before format_string replaces gTrickString, so the repeat check below can compare
        // against the trick just before this one.
        gLastTrickString = gTrickString;

        float mult = 1.0f;

        // Builds the new display string from gCurrentTrick and the engine's spin count and writes
        // it to gTrickString; the text passed in is not used in this branch.
        format_string(gCurrentTrick, "newtrick");

		// Each earlier copy of this string in the pool raises trick_repeat by one, capped at 4.
		// For example, two earlier "360 KICKFLIP" entries take it from 0 to 2, so a 25-point
		// kickflip scores 12.5.
		bool repeatTest = false;
		for(int i=0; i<trickPoolIndex; i++)
		{
			if (trickPool[i] == gTrickString)
			{
				repeatTest = true;
				trick_repeat = Mathf.Min(trick_repeat + 1, 4);
			} 
		}
		
		// When the string is not in the pool, an exact match with the previous string still raises
		// the level, and anything else clears it to 0.
		if (!repeatTest)
		{
			if (gLastTrickString == gTrickString)
			{
				trick_repeat = Mathf.Min(trick_repeat + 1, 4);
			} else {			
            	trick_repeat = 0;
			}
		}

        print("trick_repeat-> " + trick_repeat);

        switch (trick_repeat)
        {
            case 0: mult = 1.0f; break;
            case 1: mult = 0.75f; break;
            case 2: mult = 0.5f; break;
            case 3: mult = 0.25f; break;
            case 4: mult = 0.0f; break;
        }

        // Kept as a float until the cap. Casting the sum to int truncates, so a base of 10 plus
        // 12.5 becomes 22.
        float updateScore = (tempTrickValue * mult);

        gBaseScore = ((int)Mathf.Min(gBaseScore + updateScore, 999999f));

		// Records the string and advances the ring. After REPEAT_POOL_SIZE tricks the index wraps
		// to 0, and only the slots rewritten since then are scanned again.
		trickPool[trickPoolIndex] = gTrickString; 
		trickPoolIndex = (trickPoolIndex+1) % CONST.REPEAT_POOL_SIZE;
		
        // Recomputes and shows the live score with the new base value included.
        compute_trick_total("current");
    }

    /// <summary>
    /// Swaps the trick.
    /// </summary>
    private void swap_trick()
    {
        display_text(string.Empty, "newtrick");
        display_text(gTrickString, "prevtrick");

        // Invoke finds the method by its name string, so renaming the method breaks the timer.
        // CancelInvoke first makes sure only the newest 3-second hide runs.
        CancelInvoke("hide_trcik");
        Invoke("hide_trcik", 3.0f);
    }

    /// <summary>
    /// Hides the trcik.
    /// </summary>
    private void hide_trcik()
    {
        display_text(string.Empty, "newtrick");
        display_text(string.Empty, "prevtrick");
    }

    /// <summary>
    /// Hides the previous trcik.
    /// </summary>
    private void hide_prev_trcik()
    {
        // Also clears gTrickString, so the next trick's repeat check finds no previous string to
        // match.
        gTrickString = string.Empty;
        display_text(string.Empty, "prevtrick");
    }

    /// <summary>
    /// Formats the string.
    /// </summary>
    /// <param name="whatString">What string.</param>
    /// <param name="whichUI">Which UI.</param>
    public void format_string(string whatString, string whichUI)
    {
        string tempString = string.Empty;
        string tempSpin = string.Empty;

        // spinCount 1 to 6 maps to 180° steps (3 gives "540"); any other count gives no prefix.
        switch (gScript.spinCount)
        {
            case 1:
                tempSpin = "180";
                break;
            case 2:
                tempSpin = "360";
                break;
            case 3:
                tempSpin = "540";
                break;
            case 4:
                tempSpin = "720";
                break;
            case 5:
                tempSpin = "900";
                break;
            case 6:
                tempSpin = "1080";
                break;
        }

        switch (whichUI)
        {
            case "newtrick":
                if (gCurrentTrick != "none")
                {
                    // With no spin the prefix is empty, so the text starts with a space ("
                    // KICKFLIP"). This differs from "360 KICKFLIP", so the repeat checks treat the
                    // two as different tricks.
                    tempString = tempSpin + " " + gCurrentTrick;
                }
                else if (gScript.spinCount > 0)
                {
					tempString = tempSpin + " AIR";
                }
                else
                {
                    tempString = string.Empty;
                }

                // gTrickString is written only here, so every other method that shows or compares
                // the last trick depends on this branch having run.
                gTrickString = tempString;
                display_text(tempString, "newtrick");
                break;
            case "prevtrick":
                break;
            case "currentscore":
                // Left-pads to five digits ("42" becomes "00042"). A string of any other length
                // leaves tempString empty, which blanks the label.
                switch (whatString.Length)
                {
                    case 5:
                        tempString = whatString;
                        break;
                    case 4:
                        tempString = "0" + whatString;
                        break;
                    case 3:
                        tempString = "00" + whatString;
                        break;
                    case 2:
                        tempString = "000" + whatString;
                        break;
                    case 1:
                        tempString = "0000" + whatString;
                        break;
                }
                display_text(tempString, "score_current");
                break;
            case "totalscore":
                // Left-pads to six digits ("1234" becomes "001234"); lengths outside 1 to 6 blank
                // the label.
                switch (whatString.Length)
                {
                    case 6:
                        tempString = whatString;
                        break;
                    case 5:
                        tempString = "0" + whatString;
                        break;
                    case 4:
                        tempString = "00" + whatString;
                        break;
                    case 3:
                        tempString = "000" + whatString;
                        break;
                    case 2:
                        tempString = "0000" + whatString;
                        break;
                    case 1:
                        tempString = "00000" + whatString;
                        break;
                }
                display_text(tempString, "score_total");
                break;
        }
    }
    /// <summary>
    /// Computes the trick total.
    /// </summary>
    /// <param name="whichScore">Which score.</param>
    private void compute_trick_total(string whichScore)
    {
        float speedLerp;
        float scoreFactor;

        switch (whichScore)
        {
            case "current":
                // With no multiplier yet, the live score is the plain base score. For example, a
                // base of 45 with a multiplier of 5 gives 225 before speed scaling.
                if (gBaseMultiplier <= 0f)
                {
                    gTempScore = gBaseScore;
                }
                else
                {
                    // Reached only when a multiplier is added while no trick name is set. It then
                    // adds 2 base points and counts it as a trick.
                    if (gCurrentTrick == "none")
                    {
                        gBaseScore += 2;
                        trick_count++;
                    }
                    gTempScore = (int)Mathf.Min(gBaseScore * gBaseMultiplier, 99999f);
                }

                // Plant tricks skip the speed scaling; every other trick is scaled by a factor
                // taken from the skater's speed.
                if (gCurrentTrick.IndexOf("PLANT") > -1)
                {

                }
                else
                {
                    // Mathf.Lerp clamps its t to 0..1. mySpeed picks a point between the scoring
                    // speed limits, and a result at or above the maximum is used as a full t of 1
                    // in the second lerp.
                    speedLerp = Mathf.Lerp(CONST.SCORING_SPEED_MIN, CONST.SCORING_SPEED_MAX, gScript.mySpeed);
                    scoreFactor = Mathf.Lerp(CONST.SPEED_SCORE_MIN, CONST.SPEED_SCORE_MAX, (speedLerp >= CONST.SCORING_SPEED_MAX ? 1f : speedLerp));
                    // The product is truncated to int, so fractional points are lost after
                    // scaling.
                    gTempScore = (int)(gTempScore * scoreFactor);
                    print("current -> scoreFactor-> " + scoreFactor + " gCurrentTrick-> " + gCurrentTrick);
                }
                format_string(gTempScore.ToString(), "currentscore");
                break;
            case "total":
                // Only a positive combo is banked; a zero combo just clears the combo state in the
                // else branch.
                if (gTempScore > 0)
                {
                    gTotalScore = Mathf.Min(gTotalScore + gTempScore, 999999);

                    // If the previous roll is still running, the total label jumps to the pre-bank
                    // total so the new roll starts from the right number.
                    if (cCurrent > 0)
                    {
                        int tempTotal = gTotalScore - gTempScore;
                        format_string(tempTotal.ToString(), "totalscore");
                    }

                    format_string(gTempScore.ToString(), "currentscore");
                    // Starts a new roll: the combo label counts down from the combo score while
                    // the total label counts up from the old total. For example, with a total of
                    // 1000 and a combo of 250, both finish after 250 frames at 00000 and 001250.
                    cCurrent = gTempScore;
                    cTotal = gTotalScore - gTempScore;
                    isOkToRoll = true;

                    gTempScore = 0;
                    trick_count = 0;
                    gCurrentTrick = "none";

                    gBaseScore = 0;
                    gBaseMultiplier = 0f;

                    // Career mode only, and once per level: crossing the score threshold queues
                    // the achievement messages and records the unlock.
                    if (gTotalScore >= PLAYER_CONST.MIN_ACHI_SCORE && CONST.GAME_MODE == GameMode.Career && !currentProfile.HasAchievedByLevel(UnlockKey.Achievement_MinScore, currentProfile.LevelIndex))
                    {
                        add_to_msgQ(new MSGPack("minScore", UIMSGPriority.P8, string.Empty));
                        add_to_msgQ(new MSGPack("Achievement", UIMSGPriority.P7, string.Empty));
                        int result = currentProfile.UnlockAchievement(UnlockKey.Achievement_MinScore);

                        // A result of 4 from UnlockAchievement also unlocks the next level and
                        // queues its message.
                        if (result == 4)
                        {
                            add_to_msgQ(new MSGPack("LocationUnlocked", UIMSGPriority.P6, string.Empty));

                            currentProfile.UnlockLevel(currentProfile.LevelIndex + 1, false);
                        }
                    }

                    SkatingScore.TOTAL_SCORE = gTotalScore;
                }
                else
                {
                    gTempScore = 0;
                    trick_count = 0;
                    gCurrentTrick = "none";

                    gBaseScore = 0;
                    gBaseMultiplier = 0f;
                }

                // The last trick moves to the previous-trick slot and hide_prev_trcik clears it 3
                // seconds later; restarting the timer means only the newest banking clears it.
                display_text(string.Empty, "newtrick");
                display_text(gTrickString, "prevtrick");
                CancelInvoke("hide_prev_trcik");
                Invoke("hide_prev_trcik", 3.0f);
                // Empties the repeat pool, so the next combo is checked only against its own
                // tricks.
                trickPoolIndex = 0;
                break;
            // Drops the combo without banking. Setting cTotal to gTotalScore ends the total's
            // roll, and both labels jump straight to their final values.
            case "reset":
                gCurrentTrick = "none";
                gBaseScore = 0;
                gBaseMultiplier = 0f;
                gTempScore = 0;
                trick_count = 0;
                cCurrent = 0;
                cTotal = gTotalScore;

                format_string(gTempScore.ToString(), "currentscore");
                format_string(gTotalScore.ToString(), "totalscore");
                break;
        }
    }

    /// <summary>
    /// Checks the tricklist and also check the state of the user's current game & increases the trick's score and combo multiplier
    /// </summary>
    /// <param name="whatState">What state.</param>
    public void check_tricklist(string whatState)
    {        
        switch (whatState)
        {
            case "perfect":
                // Multiplier times base, unlike the live score: a combo with no multiplier gives 0
                // here, so it cannot raise a combo message.
                int tempScore = (int)(gBaseMultiplier * gBaseScore);
                
                if (gCurrentTrick.IndexOf("PLANT") > -1)
                {

                }
                else
                {
                    float speedLerp = Mathf.Lerp(CONST.SCORING_SPEED_MIN, CONST.SCORING_SPEED_MAX, gScript.mySpeed);
                    float scoreFactor = Mathf.Lerp(CONST.SPEED_SCORE_MIN, CONST.SPEED_SCORE_MAX, (speedLerp >= CONST.SCORING_SPEED_MAX ? 1f : speedLerp));
                    tempScore = (int)(tempScore * scoreFactor);
                }

                // A combo message needs more than one trick and a positive score. Monster is
                // checked before Mega, and the message carries the points, e.g. "225 PTS".
                if (trick_count > 1 && tempScore > 0)
                {
                    string combo_msg = string.Empty;

                    if (tempScore > 0)
                    {
                        combo_msg = tempScore.ToString() + " PTS";

                        if (trick_count >= CONST.MONSTER_COMBO_BASE_MULTI)
                        {
                            add_to_msgQ(new MSGPack("MonsterCombo", UIMSGPriority.P2, combo_msg));

                        }
                        else if (trick_count >= CONST.MEGA_COMBO_BASE_MULTI)
                        {
                            add_to_msgQ(new MSGPack("MegaCombo", UIMSGPriority.P2, combo_msg));

                        }
                        else
                        {
                            add_to_msgQ(new MSGPack("Combo", UIMSGPriority.P2, combo_msg));
                        }

                        isCount = true;
                        msgTimer = MSG_TIME_UP;
                    }
                    // Every combo landing counts in SkatingScore.TRICK_LANDED and plays the combo
                    // sound.
                    trick_landed = true;
                    SkatingScore.TRICK_LANDED++;

                    SkatingVoiceOverHandler.Instance.PlayComboSFX();
                }
                else if (trick_count > 0)
                {                    
                    bool showMsg = false;

                    // Single-trick landings may show "Sick" or "Awesome" by gTempScore.
                    // lastInfoMsg stops the same word twice in a row, and a blocked "Sick" falls
                    // through to "Awesome" when that threshold is met.
                    if (gTempScore >= CONST.MIN_SICK_SCORE && !lastInfoMsg.Contains("Sick"))
                    {
                        showMsg = true;
                        lastInfoMsg = "Sick";
						add_to_msgQ(new MSGPack("Sick", UIMSGPriority.P1, string.Empty));

						SkatingVoiceOverHandler.Instance.PlayTrickSFX();
                    }
                    else if (gTempScore >= CONST.MIN_AWESOME_SCORE && !lastInfoMsg.Contains("Awesome"))
                    {
                        showMsg = true;
                        lastInfoMsg = "Awesome";
                        add_to_msgQ(new MSGPack("Awesome", UIMSGPriority.P1, string.Empty));

						SkatingVoiceOverHandler.Instance.PlayTrickSFX();
                    }

                    if (showMsg)
                    {
                        isCount = true;
                        msgTimer = MSG_TIME_UP;
                    }
                    trick_landed = true;
                    SkatingScore.TRICK_LANDED++;

                    // The same-trick voice plays only when no praise word was shown and the key
                    // has repeated repeatLimit times in a row.
                    if (is_repeating_trick() && !showMsg)
                    {
                        SkatingVoiceOverHandler.Instance.PlaySameTrickSFX();
                    }
                }

                // The best-combo record uses the live gTempScore, not the recomputed tempScore
                // above.
                if (gTempScore > SkatingScore.BEST_COMBO)
                {
                    SkatingScore.BEST_COMBO = gTempScore;
                }

                if (gTempScore >= PLAYER_CONST.MIN_COMBO_ACHI_SCORE && CONST.GAME_MODE == GameMode.Career && !currentProfile.HasAchievedByLevel(UnlockKey.Achievement_MinCombo, currentProfile.LevelIndex))
                {
                    add_to_msgQ(new MSGPack("minCombo", UIMSGPriority.P8, string.Empty));
                    add_to_msgQ(new MSGPack("Achievement", UIMSGPriority.P7, string.Empty));
                    int result = currentProfile.UnlockAchievement(UnlockKey.Achievement_MinCombo);

                    if (result == 4)
                    {
                        add_to_msgQ(new MSGPack("LocationUnlocked", UIMSGPriority.P6, string.Empty));
                        currentProfile.UnlockLevel(currentProfile.LevelIndex + 1, false);
                    }
                }

                // Banks the combo last, after the messages and records above have read gTempScore.
                compute_trick_total("total");
                break;
            case "fail":
                // A bail with tricks in the combo counts as bailed and shows the points lost. A
                // bail with no tricks just clears the trick UI and cancels pending hides.
                if (trick_count > 0)
                {
                    SkatingScore.TRICK_BAILED++;
                    if (gTempScore > 0)
                    {
                        string pts_text = gTempScore.ToString() + " PTS";

                        add_to_msgQ(new MSGPack("PointsLost", UIMSGPriority.P4, pts_text));
                    }
                }
                else
                {
                    toggle_button_state("message_hide", "Disabled");
                    display_text(string.Empty, "newtrick");
                    display_text(string.Empty, "prevtrick");
                    display_text(string.Empty, "multiplier");
                    CancelInvoke("hide_trcik");
                    CancelInvoke("swap_trick");
                }

                // Both branches drop the combo without banking it.
                compute_trick_total("reset");
                isCount = true;
                msgTimer = MSG_TIME_UP;
                trick_landed = true;
                break;
            case "reset":
                // Same clean-up as a trick-less bail, but no bail is counted.
                toggle_button_state("message_hide", "Disabled");
                display_text(string.Empty, "multiplier");
                display_text(string.Empty, "newtrick");
                display_text(string.Empty, "prevtrick");
                display_text(string.Empty, "multiplier");
                CancelInvoke("hide_trcik");
                CancelInvoke("swap_trick");

                compute_trick_total("reset");
                isCount = true;
                msgTimer = MSG_TIME_UP;
                trick_landed = true;
                break;
        }
    }

    /// <summary>
    /// Increases the multiplier.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void increase_multiplier(float amount)
    {
        // Multiplier bumps add up for the whole combo (three air grabs add 10.5) until a bank or
        // reset sets it back to 0.
        gBaseMultiplier += amount;

        compute_trick_total("current");
    }

    
    public void add_to_msgQ(MSGPack msgPack)
    {
        // P-levels are compared by enum value. A message equal to or above the one on screen
        // replaces it; "Balance" always does.
        if (msgPack.priority >= msgPriority || msgPack.msg == "Balance")
        {
            CancelInvoke("hide_text");
            Invoke("hide_text", MSG_TIME_UP);

            // The balance prompt cancels the auto-hide just scheduled, so it stays up until
            // another message or "balance_hide" replaces it.
            if (msgPack.msg == "Balance")
            {
                CancelInvoke("hide_text");
                toggle_button_state("balance_show", "Balance");
            }

            msgPriority = msgPack.priority;
            toggle_button_state("message_show", msgPack.msg);

            // The message's extra text, such as "225 PTS", goes in the multiplier label.
            display_text(msgPack.dispText, "multiplier");

            if (is_that_task_msg(msgPack.msg))
            {
                SkatingVoiceOverHandler.Instance.PlayAchievementSFX();
            }
        }
        else if (msgPack.priority >= UIMSGPriority.P4)
        {
            Debug.Log("Adding MesgQ: " + msgPack.msg);
            msgQ.Add(msgPack);
        }
    }

    private bool is_that_task_msg(string msg)
    {
        // These five message keys also play the achievement sound when shown.
        if (msg == "foundAllHidden"
            || msg == "secretArea"
            || msg == "trickGoal"
            || msg == "minScore"
            || msg == "minCombo")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// FIFO of MSGPack entries waiting for the current message to close; hide_text takes from the
    /// front.
    /// </summary>
    private System.Collections.ArrayList msgQ = new System.Collections.ArrayList();

    private bool wasShowingBalance = false;

	/// <summary>
	/// Hides the text.
	/// </summary>
	private void hide_text()
	{
		// Closing a message also restarts the score roll, then sets the priority back to P1 so
		// whatever is shown next is accepted.
		isOkToRoll = true;
		msgPriority = UIMSGPriority.P1;

		display_text(string.Empty, "multiplier");
		toggle_button_state("message_hide", "Disabled");

		if (msgQ.Count > 0)
		{
			var testPack = (MSGPack)msgQ[0];

			// add_to_msgQ queues only P4 and up, so a queued head always passes this test. Passing
			// it back in shows it at once and schedules the next hide_text, which drains the queue
			// one message at a time.
			if (testPack.priority >= UIMSGPriority.P3)
			{
				msgQ.RemoveAt(0);
				add_to_msgQ(testPack);
				
				Debug.Log("Showing MesgQ: " + testPack.msg + " QLen: " + msgQ.Count);
			}
			else
			{
				check_for_balance();
            }
        }
        else
        {
            // With nothing queued, the balance prompt comes back if the skater is still grinding
            // or balancing.
            check_for_balance();
        }
    }

    /// <summary>
    /// Checks for rolling.
    /// </summary>
    private void check_for_rolling()
    {
        const bool okTest = true;

        // Rolling stays off until a combo is banked or a message closes, and end_game turns it
        // off.
        if (isOkToRoll != okTest)
            return;

        // One point per frame on each counter, so how long a roll takes depends on frame rate and
        // on the size of the combo.
        if (cCurrent > 0)
        {
            cCurrent = Mathf.Max(cCurrent - 1, 0);
            format_string(cCurrent.ToString(), "currentscore");
        }

        if (cTotal < gTotalScore)
        {
            cTotal = Mathf.Min(cTotal + 1, gTotalScore);
            format_string(cTotal.ToString(), "totalscore");
        }
    }

	/// <summary>
	/// Checks for balance.
	/// </summary>
	private void check_for_balance()
	{
		const bool goalTrue = true;

		// Brings back the balance prompt after another message has covered it during a grind or
		// balance.
		if ((gScript.isGrind == goalTrue) || (gScript.isBalance == goalTrue))
		{
			add_to_msgQ(new MSGPack("Balance", UIMSGPriority.P3, string.Empty));
		}
	}

    /// <summary>
    /// Balance the skater.
    /// </summary>
    private void balance_skater()
    {
        const bool goalTrue = true;
		// Mathf.Lerp clamps t, so the step stays between the min and max balance speeds. With
		// knobSpeed at 0 (after Init or "balance_hide") it is exactly the minimum.
		float moveSpeed = Mathf.Lerp(CONST.MIN_BALANCE_SPEED, CONST.MAX_BALANCE_SPEED, knobSpeed * userProfileBalance * Time.deltaTime);
		bi = moveSpeed;

        float finalAxis = 0f;

        if (RRInput.Instance.IsInputAvailable())
        {
            // A key or an axis value past ±0.25 gives a full ±1 push. Without input, device tilt
            // is used directly, and zero input keeps the previous direction.
            if (RRInput.Instance.GetKey(RRInput.eKey.Action0) || 
                 RRInput.Instance.GetAxis(RRInput.eAxis.Axis0) < -0.25f)
            {
                finalAxis = -1f;
            }
            else if (RRInput.Instance.GetKey(RRInput.eKey.Action2) || 
                     RRInput.Instance.GetAxis(RRInput.eAxis.Axis0) > 0.25f)
            {
                finalAxis = 1f;
            }
        }
        else
        {
            finalAxis = Input.acceleration.x;
        }

        if (finalAxis < 0f)
        {
            knobDir = "left";
        }
        else if (finalAxis > 0f)
        {
            knobDir = "right";
        }

        // The integer Random.Range excludes the top value, so this gives -5 to 4: 4 of the 10
        // values push right and 6 push left.
        int tempOut = Random.Range(-5, 5);

        if ((gScript.isGrind == goalTrue) || (gScript.isBalance == goalTrue))
        {
            // A centred knob gets a random push off centre, overriding the input direction for
            // that frame.
            if (UIknob.position.x == 0)
            {
                if (tempOut > 0)
                {
                    UIknob.position = new Vector3(UIknob.position.x + bi, UIknob.position.y, UIknob.position.z);
                    knobDir = "right";
                }
                else
                {
                    UIknob.position = new Vector3(UIknob.position.x - bi, UIknob.position.y, UIknob.position.z);
                    knobDir = "left";
                }
            }

            // Inside ±4.3 the knob steps one bi in knobDir each frame. Past the edge the grind or
            // balance is released and scored as a bail, with balance checked before grind.
            if (Mathf.Abs(UIknob.position.x) < 4.3)
            {
                switch (knobDir)
                {
                    case "left":
                        UIknob.position = new Vector3(UIknob.position.x - bi, UIknob.position.y, UIknob.position.z);
                        break;
                    case "right":
                        UIknob.position = new Vector3(UIknob.position.x + bi, UIknob.position.y, UIknob.position.z);
                        break;
                }
            }
            else
            {
                if (gScript.isBalance)
                {
                    gScript.release_balance_grind("balance", 1);
                    check_tricklist("fail");
                }
                else if (gScript.isGrind)
                {
                    gScript.release_balance_grind("grind", 1);
                    check_tricklist("fail");
                }
            }
        }
    }

    /// <summary>
    /// Ends the game.
    /// </summary>
    public void end_game()
    {		
        // Stops the roll and shows the final numbers at once: a zeroed combo label and the full
        // total.
        isOkToRoll = false;
        format_string("0", "currentscore");
        format_string(gTotalScore.ToString(), "totalscore");
    }

    /// <summary>
    /// Restarts the game.
    /// </summary>
    public void restart_game()
    {       
		// Clears the scores, labels and widgets for a new run. trickPool, trick_repeat,
		// repeatCount, msgQ and the cTotal and cCurrent counters keep their values.
		gTotalScore = 0;
        gTempScore = 0;
        gBaseScore = 0;
        gBaseMultiplier = 0f;
        gCurrentTrick = "none";
        gLastTrick = "none";
        gTrickString = string.Empty;

        UIscore_total.Text = "000000";
        UIscore_current.Text = "00000";
        UItrick_new.Text = string.Empty;
        UItrick_prev.Text = string.Empty;
        UItime.Text = "00:00";
        UIbonus.Text = string.Empty;

        UIstance.SetToggleState("Regular");
        UImessage.SetToggleState("Disabled");

        UIbalance.GetComponent<Renderer>().enabled = false;
        UIknob.GetComponent<Renderer>().enabled = false;
        UImessage.GetComponent<Renderer>().enabled = false;

        color_timer = UItime.color;

        trick_count = 0;
        msgTimer = 0f;
        isCount = false;
        bi = 0.001f;
    }
}
