/*
 * Runs a tutorial panel whose page count is the number of children under PAGES. It records each
 * page shown in a bit mask and closes itself once every page has been seen and another turn
 * happens. Awake wires the buttons, the navigation graph and maxPages, and Start shows page 1 and
 * raises onTutorialOpen. Page turns from the arrows, taps, swipes or controller all pass through
 * OnLeft or OnRight into SyncPage. Closing, whether automatic or by close or back, raises
 * onTutorialDone and destroys the panel.
 */
using System;
using UnityEngine;

public class TutorialHandler : UIController
{
	public SpriteText titleSprietText;

	/// <summary>
	/// Must be at least 1, since the page turns take a modulo by it. It must also stay under 31 so
	/// that the int mask in SyncPage can hold a bit per page.
	/// </summary>
	private int maxPages;

	private int pageIndex;

	private GameObject pagesGO;

	private GameObject pageCountGO;

	private int pageCount;	// the pages seen, a bit each

	private bool startedTouch;

	private Vector2 touchStartPoint;

	private Vector2 touchEndPoint;

	/// <summary>
	/// Scaled once in Awake from the 827 by 480 reference size to the current screen.
	/// </summary>
	private Rect swipeArea = new Rect(0f, 0f, 827f, 480f);

	/// <summary>
	/// Page turns and the counter use maxPages, not the length of this array.
	/// </summary>
	private string[] titlesKey = new string[]
	{
		"tutorial_title_modes",
		"tutorial_multiplaye_title",
		"tutorial_improve_title",
		"tutorial_unlockables_title",
		"tutorial_controls_title",
		"tutorial_controls_title",
		"tutorial_controls_options_title",
		"tutorial_controls_lets_started"
	};

	public delegate void TutorialEventHandler();

	public static event TutorialHandler.TutorialEventHandler onTutorialDone;

	public static event TutorialHandler.TutorialEventHandler onTutorialOpen;

	public override void Awake()
	{
		GameObject btnClose = Utils.FindChildByName(base.gameObject, "BTN_CLOSE", false);
		UIButton component = btnClose.GetComponent<UIButton>();
		component.scriptWithMethodToInvoke = this;
		component.methodToInvoke = "OnClose";
		GameObject btnPrev = Utils.FindChildByName(base.gameObject, "BTN_PREV_ARROW", false);
		UIButton component2 = btnPrev.GetComponent<UIButton>();
		component2.scriptWithMethodToInvoke = this;
		component2.methodToInvoke = "OnLeft";
		GameObject btnNext = Utils.FindChildByName(base.gameObject, "BTN_NEXT_ARROW", false);
		UIButton component3 = btnNext.GetComponent<UIButton>();
		component3.scriptWithMethodToInvoke = this;
		component3.methodToInvoke = "OnRight";
		this.pageCountGO = Utils.FindChildByName(base.gameObject, "PAGE_TEXT", false);
		this.pagesGO = Utils.FindChildByName(base.gameObject, "PAGES", false);
		this.maxPages = this.pagesGO.transform.childCount;
		this.swipeArea.x = this.swipeArea.x * CONST.WIDTH_RATIO;
		this.swipeArea.y = this.swipeArea.y * CONST.HEIGHT_RATIO;
		this.swipeArea.width = this.swipeArea.width * CONST.WIDTH_RATIO;
		this.swipeArea.height = this.swipeArea.height * CONST.HEIGHT_RATIO;
		// The arrays fill the left, right, up and down slots in that order. Prev sits left of
		// next, and close sits above both arrows.
		this.AddNavButton(btnNext, new GameObject[]
		{
			btnPrev
		}, null, new GameObject[]
		{
			btnClose
		}, null, "OnRight", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		this.AddNavButton(btnPrev, null, new GameObject[]
		{
			btnNext
		}, new GameObject[]
		{
			btnClose
		}, null, "OnLeft", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		this.AddNavButton(btnClose, null, null, null, new GameObject[]
		{
			btnNext
		}, "OnClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}

	protected override void OnEnableImpl()
	{
		RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(this.OnChangeNavigation));
		RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(this.OnItemSelect));
		RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(this.OnControllerBack));
		RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(this.OnControllerBack));
	}

	protected override void OnDisableImpl()
	{
		// Unbinding with new delegate instances works because C# delegates compare equal when
		// target and method match.
		RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(this.OnChangeNavigation));
		RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(this.OnItemSelect));
		RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(this.OnControllerBack));
		RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(this.OnControllerBack));
	}

	public override void Start()
	{
		SyviTia instance = SyviTia.Instance;
		instance.onScreenResize = (SyviTia.OnEvent)Delegate.Combine(instance.onScreenResize, new SyviTia.OnEvent(this.OnScreenResize));
		// Shows page 1 and sets bit 0 of pageCount.
		this.SyncPage();
		if (TutorialHandler.onTutorialOpen != null)
		{
			TutorialHandler.onTutorialOpen();
		}
		// When a controller is active, this picks the first highlighted item so that select
		// presses have a target.
		if (RRInput.AnyActiveController())
		{
			this.FindNextNav();
		}
	}

	private void OnClose()
	{
		if (TutorialHandler.onTutorialDone != null)
		{
			// Runs while the panel still exists, because Destroy takes effect at the end of the
			// frame.
			TutorialHandler.onTutorialDone();
		}
		UISoundController.GetInstance().PlaySoundById(UISound.CLICK_SOUND);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnLeft()
	{
		UISoundController.GetInstance().PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// Adding maxPages keeps the value non-negative before %. With 8 pages, going left from 0
		// gives (0 - 1 + 8) % 8 = 7.
		this.pageIndex = (this.pageIndex - 1 + this.maxPages) % this.maxPages;
		this.SyncPage();
	}

	private void OnRight()
	{
		UISoundController.GetInstance().PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		this.pageIndex = (this.pageIndex + 1) % this.maxPages;
		this.SyncPage();
	}

	private void SyncPage()
	{
		// The test runs before the current page's bit is set, so closing happens on the turn after
		// the last unseen page was shown. With 8 pages the full mask is 255: after pages 1 to 8
		// are viewed, the next OnRight finds 255 and closes. The rest of this method still runs
		// because destruction is deferred.
		if (this.pageCount == (1 << this.maxPages) - 1)
		{
			this.OnClose();
		}
		GameObject gameObject = Utils.FindChildByName(this.pagesGO, (this.pageIndex + 1).ToString(), false);
		// Hiding all pages must come before unhiding the chosen one, or nothing would be visible.
		this.pagesGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		UIStateToggleBtn component = gameObject.GetComponent<UIStateToggleBtn>();
		component.scriptWithMethodToInvoke = this;
		// A tap on the visible page advances, just like the next arrow.
		component.methodToInvoke = "OnRight";
		SpriteText component2 = this.pageCountGO.GetComponent<SpriteText>();
		component2.Text = (this.pageIndex + 1) + "/" + this.maxPages;
		// For example, showing page index 3 ORs in 8.
		this.pageCount |= 1 << this.pageIndex;
	}

	public override void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				this.startedTouch = true;
				this.touchStartPoint = touch.position;
			}
			if (touch.phase == TouchPhase.Ended)
			{
				this.startedTouch = false;
			}
			if (touch.phase == TouchPhase.Moved && this.startedTouch && this.swipeArea.Contains(touch.position))
			{
				// The threshold is compared against one frame's movement. Clearing startedTouch
				// limits each touch to a single page turn.
				if (Mathf.Abs(touch.deltaPosition.x) > CONST.LONG_SWIPE_DX)
				{
					this.startedTouch = false;
					// A rightward drag goes back a page, and a leftward drag goes forward.
					if (touch.deltaPosition.x > 0f)
					{
						base.SendMessage("OnLeft");
					}
					else
					{
						base.SendMessage("OnRight");
					}
				}
			}
		}
	}

	private void OnControllerBack(ref eInputEvent evt)
	{
		// Setting isDirty consumes the event, so it closes the panel only once.
		if (!evt.isDirty)
		{
			evt.isDirty = true;
			this.OnClose();
		}
	}

	private void OnItemSelect(ref eInputEvent evt)
	{
		if (!evt.isDirty && this.CanUseCaurrentNav && this.CanBeActiveNav())
		{
			// Sends the method named by the highlighted item, such as "OnClose" for the close
			// button.
			base.SendMessage(this.currentNav.CallBack);
		}
	}

	private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		if (this.CanUseCaurrentNav && this.CanBeActiveNav())
		{
			UIButtonNavigation navigationObject = this.GetNavigationObject(this.currentNav.owner, direction);
			if (navigationObject != null)
			{
				// Only one control stays highlighted. If nothing lies in that direction, the
				// current item is kept and a message is logged.
				this.SetUIControlState(this.currentNav.owner, false);
				this.currentNav = navigationObject;
				this.SetUIControlState(this.currentNav.owner, true);
			}
			else
			{
				UnityEngine.Debug.Log("OnChangeNavigation -> " + direction + " no Nav!");
			}
		}
	}
}
