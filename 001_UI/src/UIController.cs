using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Base of every screen: loads the screen's view, runs the queue of start-up pop-ups, moves the
// pad/keyboard highlight between the screen's buttons and loads the next scene through the
// loading scene. Each screen binds its own input handlers in OnEnableImpl/OnDisableImpl.
public abstract class UIController : MonoBehaviour
{
	// how far each tab is pulled to the left when an ad takes the right side of the view
	private const float AD_TAB_SPACING = 0.5f;
	private const float MIN_WIDTH_RATIO = 0.01f;

	protected string prefabName = string.Empty;
	protected GameObject prefabGO = null;

	protected bool isTV = false;
	protected bool isLoading = false;

	// the start-up pop-ups: each step ends by calling NextPopup()
	protected Queue<Action> m_popupQueue = new Queue<Action>();

	// pad/keyboard navigation
	protected List<UIButtonNavigation> navButtonList = new List<UIButtonNavigation>();
	protected UIButtonNavigation currentNav = null;

	// the highlighted items left because their panel was closed, for PopNav
	private Stack<UIButtonNavigation> m_navHistory = new Stack<UIButtonNavigation>();

	// free EXP from the ad mediation, shown after the daily reward pop-up
	private long m_freeExpReward = 0;

	// True while a controller or the keyboard is in use and an item is highlighted.
	protected bool CanUseCaurrentNav
	{
		get
		{
			return currentNav != null && currentNav.owner != null && RRInput.AnyActiveController();
		}
	}

	// Screens showing the player's EXP and the free EXP button take the daily and the ad rewards.
	protected virtual bool UIHandlesRichRewards
	{
		get { return false; }
	}

	#region Monobehaviour functions

	public virtual void Awake()
	{
		isTV = RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV();
	}

	public virtual void Start()
	{
		if (prefabGO == null && !string.IsNullOrEmpty(prefabName))
		{
			CreateInstance();
		}

		// the menu is up: the loading screen kept from the loading scene goes
		foreach (UnityEngine.Object loadingScreen in FindObjectsOfType(typeof(LoadingScreenHandler)))
		{
			Destroy(((LoadingScreenHandler)loadingScreen).gameObject);
		}

		SyviTia.Instance.onScreenResize += OnScreenResize;
	}

	public virtual void Update()
	{
		KeepNavUsable();
	}

	private void OnEnable()
	{
		OnEnableImpl();
	}

	private void OnDisable()
	{
		OnDisableImpl();
	}

	private void OnDestroy()
	{
		SyviTia.Instance.onScreenResize -= OnScreenResize;
	}

	protected abstract void OnEnableImpl();

	protected abstract void OnDisableImpl();

	#endregion

	#region View

	// Loads the screen's view "<base><res>/<prefabName><res><language>" under the screen.
	protected void CreateInstance()
	{
		string res = CONST.GetResolutionText();
		string path = CONST.UI_PREFAB_BASE_PATH + res + "/" + prefabName + res + CONST.PrefabLanguageSuffix;

		UnityEngine.Object prefab = Resources.Load(path);
		if (prefab == null)
		{
			Debug.LogError("UIController: no view at " + path);
			return;
		}

		prefabGO = Instantiate(prefab) as GameObject;
		prefabGO.transform.parent = transform;
		ApplyScreenScale();
	}

	public virtual void OnScreenResize()
	{
		CONST.RefreshScreenRatio();
		ApplyScreenScale();
	}

	private void ApplyScreenScale()
	{
		if (prefabGO != null)
		{
			prefabGO.transform.localScale = new Vector3(Mathf.Max(MIN_WIDTH_RATIO, CONST.DELTA_RATIO), 1f, 1f);
		}
	}

	// Pulls a row of tabs, given from its right end, to the left so that the ad fits beside it.
	protected void ApplyGameObjectSpacing(params GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i] == null)
				continue;

			Vector3 pos = objects[i].transform.localPosition;
			objects[i].transform.localPosition = new Vector3(pos.x - (objects.Length - i) * AD_TAB_SPACING, pos.y, pos.z);
		}
	}

	// Shows the player's name and EXP in the view's PROFILE_INFO, when the view has one.
	protected virtual void ConfigProfile()
	{
		GameObject infoGO = prefabGO != null ? Utils.FindChildByName(prefabGO, "PROFILE_INFO") : null;
		PlayerProfile profile = PlayerProfileManager.GetCurrentProfile();
		if (infoGO == null || profile == null)
			return;

		GameObject nameGO = Utils.FindChildByName(infoGO, "NAME");
		if (nameGO != null)
			nameGO.GetComponent<SpriteText>().Text = "NAME: " + profile.Name;

		GameObject expGO = Utils.FindChildByName(infoGO, "PTS");
		if (expGO != null)
			expGO.GetComponent<SpriteText>().Text = profile.ExpPoint.ToString() + " EXP";
	}

	protected void PlaySoundById(UISound soundId)
	{
		UISoundController.GetInstance().PlaySoundById(soundId);
	}

	// Goes to a scene through the loading scene, which then loads KEY_CURRENT_SCENE.
	protected IEnumerator LoadLevelByName(string levelName)
	{
		if (isLoading)
			yield break;

		isLoading = true;

		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, levelName);

		// let the frame of the click end first
		yield return null;

		Application.LoadLevel(CONST.INTRO_LOADING);
	}

	#endregion

	#region Pop-up queue

	public void NextPopup()
	{
		if (m_popupQueue.Count > 0)
		{
			Action step = m_popupQueue.Dequeue();
			step();
		}
		else
		{
			OnQueueComplete();
		}
	}

	protected virtual void OnQueueComplete()
	{
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}

	// Queue step: the default profile still has the default name, so ask the player for one.
	protected void CreateProfile()
	{
		PlayerProfile profile = PlayerProfileManager.GetCurrentProfile();
		if (profile != null && !Utils.IsValidPlayerName(profile.Name))
		{
			PopUpController.GetInstance().TakeUserName("NAME", this, "OnCreateProfileName", "CreateProfile", true, true);
		}
		else
		{
			NextPopup();
		}
	}

	protected void OnCreateProfileName(string newName)
	{
		newName = Utils.ValidateName(newName);
		if (!Utils.IsValidPlayerName(newName) || !PlayerProfileManager.IsNameVaild(newName))
		{
			PopUpController.GetInstance().TakeUserName("NAME", this, "OnCreateProfileName", "CreateProfile", true, true);
			return;
		}

		PlayerProfileManager.GetCurrentProfile().Name = newName.ToUpper();
		ConfigProfile();
		NextPopup();
	}

	// Queue step: the daily reward and the EXP earned with ads go to the current profile.
	protected void CheckPendingReward()
	{
		PlayerProfile profile = PlayerProfileManager.GetCurrentProfile();
		if (!UIHandlesRichRewards || profile == null)
		{
			NextPopup();
			return;
		}

		long dailyReward = SkateDailyReward.TryConsumeReward();

		long adReward = 0;
		if (FenmeRen.FenmeRenController.INSTANCE != null && FenmeRen.FenmeRenController.INSTANCE.IsImplemented())
		{
			adReward = FenmeRen.FenmeRenController.INSTANCE.ConsumePendingReward();
		}

		m_freeExpReward = 0;
		if (dailyReward > 0)
		{
			profile.ExpPoint += (int)profile.EXPMultiplier(dailyReward);
		}
		if (adReward > 0)
		{
			m_freeExpReward = (long)profile.EXPMultiplier(adReward);
			profile.ExpPoint += (int)m_freeExpReward;
		}

		if (dailyReward > 0 || adReward > 0)
		{
			ConfigProfile();
		}

		if (dailyReward > 0)
		{
			SkateDailyReward.ShowRewardConsumedPopup(dailyReward, this, "ShowFreeExpReward");
		}
		else
		{
			ShowFreeExpReward();
		}
	}

	protected void ShowFreeExpReward()
	{
		if (m_freeExpReward > 0)
		{
			string body = string.Format(EN_LANG.FREE_EXP_RECEIVED, m_freeExpReward);
			m_freeExpReward = 0;
			PopUpController.GetInstance().ShowSmallInfoPopup(body, EN_LANG.SUCCESSFUL_TEXT, this, "NextPopup");
		}
		else
		{
			NextPopup();
		}
	}

	#endregion

	#region Free EXP

	// BTN_FREE_EXP: choose between a rewarded video and the offer wall.
	protected void OnGetExp()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		PopUpController.GetInstance().ShowOfferWall(this, "OnWatchRewardVideo", "OnOpenOfferWall");
	}

	// The player would not buy EXP: offer a video that gives some, when one is there to watch.
	protected void ShowFreeExpVideoYesNoPopUp()
	{
		if (FenmeRen.FenmeRenController.INSTANCE != null && FenmeRen.FenmeRenController.INSTANCE.IsImplemented()
			&& FenmeRen.FenmeRenController.INSTANCE.HasVideoAdLoaded())
		{
			PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.FREE_EXP_VIDEO, EN_LANG.HELP_TEXT, this, "OnWatchRewardVideo");
		}
	}

	protected void OnWatchRewardVideo()
	{
		FenmeRen.FenmeRenController mediation = DorbeBex.DorbeBexs.GetInstance().MediationController;
		if (!mediation.DisplayVideoAd())
		{
			mediation.RequestVideoAd();
			ShowFreeExpNotAvailable();
		}
	}

	protected void OnOpenOfferWall()
	{
		FenmeRen.FenmeRenController mediation = DorbeBex.DorbeBexs.GetInstance().MediationController;
		if (!mediation.PresentOffer())
		{
			mediation.RequestOffer();
			ShowFreeExpNotAvailable();
		}
	}

	private void ShowFreeExpNotAvailable()
	{
		PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.FREE_EXP_NOT_AVAILABLE, EN_LANG.WARNING_TEXT, this, null);
	}

	#endregion

	#region Navigation

	// A screen's items take the pad while no pop-up is over the screen.
	protected virtual bool CanBeActiveNav()
	{
		PopUpController popup = (PopUpController)FindObjectOfType(typeof(PopUpController));
		return popup == null || !popup.IsPopupActive();
	}

	// The pad or the keyboard came into use: highlight an item.
	protected virtual void OnGamePadOpen()
	{
		FindNextNav();
	}

	// The screen is touched again: no highlight.
	protected virtual void OnGamePadClose()
	{
		ItemDeselect();
	}

	// Bound to RRInput's update event: each frame a controller is in use.
	protected void OnXperiaUpdate(ref eInputEvent evt)
	{
		KeepNavUsable();
	}

	// The highlighted item was hidden: move the highlight on.
	private void KeepNavUsable()
	{
		if (CanUseCaurrentNav && !IsNavigable(currentNav.owner) && CanBeActiveNav())
		{
			FindNextNav();
		}
	}

	protected void AddNavButton(GameObject owner, GameObject[] left, GameObject[] right, GameObject[] up, GameObject[] down,
		string callback, NavigationAction selAction = NavigationAction.HighLightItem, NavigationAction deselAction = NavigationAction.HighLightItem)
	{
		if (owner == null)
			return;

		UIButtonNavigation nav = new UIButtonNavigation(owner, left, right, up, down, callback, selAction, deselAction);
		int index = navButtonList.IndexOf(FindNav(owner));
		if (index >= 0)
			navButtonList[index] = nav;
		else
			navButtonList.Add(nav);
	}

	// The first usable neighbour of owner in that direction.
	protected UIButtonNavigation GetNavigationObject(GameObject owner, RRInput.eInputNavigation direction)
	{
		UIButtonNavigation nav = FindNav(owner);
		if (nav == null)
			return null;

		GameObject[] neighbours = null;
		switch (direction)
		{
		case RRInput.eInputNavigation.Left:
			neighbours = nav.leftNav;
			break;
		case RRInput.eInputNavigation.Right:
			neighbours = nav.rigthNav;
			break;
		case RRInput.eInputNavigation.Up:
			neighbours = nav.upNav;
			break;
		case RRInput.eInputNavigation.Down:
			neighbours = nav.downNav;
			break;
		}

		if (neighbours == null)
			return null;

		foreach (GameObject go in neighbours)
		{
			if (IsNavigable(go))
			{
				UIButtonNavigation next = FindNav(go);
				if (next != null)
					return next;
			}
		}
		return null;
	}

	// Shows an item as highlighted or not: a toggle shows ON/OFF, a button its hover state.
	protected void SetUIControlState(GameObject go, bool isSelected)
	{
		if (go == null)
			return;

		UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
		if (toggle != null)
		{
			toggle.SetToggleState(isSelected ? "ON" : "OFF");
			return;
		}

		foreach (UIButton button in go.GetComponents<UIButton>())
		{
			if (button.controlIsEnabled)
				button.SetControlState(isSelected ? UIButton.CONTROL_STATE.OVER : UIButton.CONTROL_STATE.NORMAL);
		}
	}

	protected void SetNavBy(GameObject owner)
	{
		UIButtonNavigation nav = FindNav(owner);
		if (nav == null)
			return;

		if (currentNav != null && currentNav != nav)
			SetUIControlState(currentNav.owner, false);

		currentNav = nav;
		SetUIControlState(currentNav.owner, true);
	}

	// Highlights the first usable item, from the highlighted one on.
	protected void FindNextNav()
	{
		if (navButtonList.Count == 0 || !CanBeActiveNav())
			return;

		int start = Mathf.Max(0, navButtonList.IndexOf(currentNav));
		for (int i = 0; i < navButtonList.Count; i++)
		{
			UIButtonNavigation nav = navButtonList[(start + i) % navButtonList.Count];
			if (!IsNavigable(nav.owner))
				continue;

			if (currentNav != null && currentNav != nav)
			{
				SetUIControlState(currentNav.owner, false);
				if (!IsNavigable(currentNav.owner))
					m_navHistory.Push(currentNav);
			}

			currentNav = nav;
			SetUIControlState(currentNav.owner, true);
			return;
		}
	}

	protected void ItemDeselect()
	{
		if (currentNav != null)
			SetUIControlState(currentNav.owner, false);

		currentNav = null;
	}

	// Back from a panel: the item highlighted before the panel opened is current again
	// (the caller shows its panel and calls FindNextNav).
	protected void PopNav()
	{
		if (currentNav != null)
			SetUIControlState(currentNav.owner, false);

		currentNav = m_navHistory.Count > 0 ? m_navHistory.Pop() : null;
	}

	private UIButtonNavigation FindNav(GameObject owner)
	{
		foreach (UIButtonNavigation nav in navButtonList)
		{
			if (nav.owner == owner)
				return nav;
		}
		return null;
	}

	private static bool IsNavigable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;

		UIButton button = go.GetComponent<UIButton>();
		return button == null || !button.IsHidden();
	}

	#endregion
}
