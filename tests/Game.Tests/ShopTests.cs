using System;
using System.Linq;
using Billing;
using DorbeBex;
using UnityEngine;
using Xunit;

// Issue 7: billing, the skate shop, the Lite-to-full upgrade screen and restore purchases.
public class ShopTests : IDisposable
{
	const string PRICE = "$0.99";

	public ShopTests()
	{
		// the handlers of the games that earlier tests started stay on the plugin's static events
		RRIAP.OnProductPurchasedEvent = null;
		RRIAP.OnProductPurchasedFailEvent = null;
		RRIAP.OnProductRestoredEvent = null;
		BillingService.TestPaid = new string[0];
	}

	public void Dispose()
	{
		BillingService.TestPaid = new string[0];
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	static string Id(IAPKeys.ProductKeys key) { return PluginDatabase.Instance.GetProductDefinition(key).ProductKey; }

	static string[] EveryProduct { get { return Enum.GetValues(typeof(IAPKeys.ProductKeys)).Cast<IAPKeys.ProductKeys>().Select(Id).ToArray(); } }

	static PlayerProfile Profile { get { return PlayerProfileManager.GetCurrentProfile(); } }

	static string Body { get { return Run.Text("BODY_TEXT"); } }

	static void ToShop()
	{
		Run.ToMainMenu();
		Run.Tap("BUY_POINT");
		Run.UntilScene(CONST.SKATE_SHOP);
		Engine.Run(30);   // the store's price list comes a moment after the start
	}

	static void ToUpgrade()
	{
		Run.ToMainMenu();
		Run.Tap("FULL_VERSION");
		Run.UntilScene(CONST.UPGRADE_LITE);
		Engine.Run(30);   // the store's price list comes a moment after the start
	}

	// Yes to the price pop-up: the spinner and the input lock until the store answers
	static void PayFor(string button)
	{
		Run.Tap(button);
		WaitForTheStore("BTN_YES");
	}

	static void WaitForTheStore(string button)
	{
		Run.Tap(button);
		Assert.True(UIManager.instance.blockInput);
		Assert.NotNull(Run.Find("ActivitySpinner"));
		Engine.Run(40);
		Assert.False(UIManager.instance.blockInput);
		Assert.Null(Run.Find("ActivitySpinner"));
	}

	static void ToProfiles()
	{
		Run.ToMainMenu();
		Run.Tap("OPTIONS");
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(5);
		Run.Tap("PROFILES_BTN");
	}

	static bool Grey(string button) { return Run.Find(button).GetComponent<Renderer>().material.color == Color.gray; }

	[Fact]
	public void EveryBuyButtonAsksThePriceAndTheStoreLeavesItUnpaid()
	{
		ToShop();
		var pages = new[] {
			new[] { "BTN_100_EXP", "poseur_bundle", "BTN_250_EXP", "amateur_bundle", "BTN_500_EXP", "novice_bundle",
				"BTN_700_EXP", "pro_bundle", "BTN_UNLIM_EXP", "unlimitedexp_items", "BTN_DOUBLE_EXP", "doubleexp_items",
				"BTN_QUAD_EXP", "quadexp_items" },
			new[] { "BTN_UNLOCK_ALL_SKATERS", "unlockriders_items", "BTN_LEVEL_5", "skatepark_items", "BTN_LEVEL_6", "oceanside_items" } };
		foreach (string[] page in pages)
		{
			for (int i = 0; i < page.Length; i += 2)
			{
				Run.Tap(page[i]);
				string item = Language.Get("in_app_popop_" + page[i + 1]);
				Assert.Contains(string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), item, PRICE).ToUpper(), Body);
				Run.Tap("BTN_NO");
				PayFor(page[i]);
				Assert.Contains(EN_LANG.IN_APP_ERROR.ToUpper(), Body);
				Run.Tap("BTN_CLOSE");
			}
			Run.Tap("BTN_RIGHT_ARROW");
		}
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(PLAYER_CONST.DEFAULT_EXP_PTS, Profile.ExpPoint);

		// the Lite build does not sell all locations: the button is grey and refused
		Assert.True(Grey("BTN_UNLOCK_ALL_LOCATIONS"));
		Run.Tap("BTN_UNLOCK_ALL_LOCATIONS");
		Assert.False(Run.PopupOpen);
		Run.NoErrors();
	}

	[Fact]
	public void WithoutInternetPurchasesShowTheConnectionErrorAndRestoresTimeOut()
	{
		ToShop();
		Application.internetReachability = NetworkReachability.NotReachable;
		Run.Tap("BTN_100_EXP");
		Assert.Contains(EN_LANG.CONNECTION_ERROR.ToUpper(), Body);
		Run.Tap("BTN_CLOSE");

		// a start offline: the store is not set up
		ToUpgrade();
		Assert.False(DorbeBexs.GetInstance().IAP.HasInitialized());
		Run.Tap("PURCHASE");
		Assert.Contains(EN_LANG.CONNECTION_ERROR.ToUpper(), Body);
		Assert.Null(Run.Find("ActivitySpinner"));

		// a restore fails: the spinner closes by itself, the input comes back at the time-out
		ToProfiles();
		Run.Tap("BTN_RESTORE");
		Engine.Run(40);
		Assert.True(UIManager.instance.blockInput);
		Engine.Run((int)(CONST.IAP_TIME_OUT * 30));
		Assert.False(UIManager.instance.blockInput);
		Assert.Null(Run.Find("ActivitySpinner"));
		Assert.False(Run.PopupOpen);
		Run.NoErrors();
	}

	[Fact]
	public void ArrowsPageBetweenTheExpAndTheItemsPages()
	{
		ToShop();
		Assert.NotNull(Run.Find("PAGE 1/BTN_100_EXP"));
		Assert.Null(Run.Find("PAGE 2"));
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Null(Run.Find("PAGE 1"));
		Assert.NotNull(Run.Find("PAGE 2/BTN_LEVEL_5"));
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.NotNull(Run.Find("PAGE 1"));
		Run.Tap("BTN_LEFT_ARROW");
		Assert.NotNull(Run.Find("PAGE 2"));
		Run.NoErrors();
	}

	[Fact]
	public void BackLeavesTheShopForTheSceneThatOpenedIt()
	{
		ToShop();
		Run.Tap("BTN_BACK");
		Run.UntilScene(CONST.MAIN_MENU);
		Run.NoErrors();

		// the rooms open the shop through the same loading, which notes them as the previous scene
		foreach (string room in new[] { CONST.CHARA_MOD, CONST.SKATE_MOD })
		{
			Engine.LoadScene(CONST.SKATE_SHOP);
			Engine.Run(5);
			PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, room);
			Run.Tap("BTN_BACK");
			Run.UntilScene(room);
		}
	}

	[Fact]
	public void UpgradePurchaseAsksThePriceAndTheStoreLeavesItUnpaid()
	{
		ToUpgrade();
		Run.Tap("PURCHASE");
		Assert.Contains(string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_upgrade_item"), PRICE).ToUpper(), Body);
		Run.Tap("BTN_NO");
		PayFor("PURCHASE");
		Assert.Contains(EN_LANG.IN_APP_ERROR.ToUpper(), Body);
		Assert.Equal(AppType.Lite, CONST.APP_TYPE);
		Run.NoErrors();
	}

	[Fact]
	public void UpgradeBackGoesByThePreviousSceneAndTheRunsState()
	{
		ToUpgrade();
		Run.Tap("BACK_ARROW");
		Run.UntilScene(CONST.MAIN_MENU);
		Run.NoErrors();

		// after a run: a quitted career run goes back to the tracks, anything else to the results
		foreach (var route in new[] { new[] { "quited", CONST.LEVEL_SELECTION }, new[] { "ended", CONST.SESSION_RESULT } })
		{
			Engine.LoadScene(CONST.UPGRADE_LITE);
			Engine.Run(5);
			CONST.GAME_MODE = GameMode.Career;
			PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, CONST.LEVEL_1);
			PlayerPrefs.SetString(CONST.KEY_GAME_STATE, route[0]);
			Run.Tap("BACK_ARROW");
			Run.UntilScene(route[1]);
		}
	}

	[Fact]
	public void RestoreWithNothingToRestoreClosesTheSpinnerQuietly()
	{
		ToProfiles();
		WaitForTheStore("BTN_RESTORE");
		Assert.False(Run.PopupOpen);
		Run.NoErrors();
	}

	[Fact]
	public void ExpPacksAddTheirPointsAndUnlimitedExpRefusesThemAfter()
	{
		BillingService.TestPaid = EveryProduct;
		ToShop();
		long exp = Profile.ExpPoint;
		foreach (var pack in new[] { Tuple.Create("BTN_100_EXP", 200), Tuple.Create("BTN_250_EXP", 500),
			Tuple.Create("BTN_500_EXP", 800), Tuple.Create("BTN_700_EXP", 1150) })
		{
			PayFor(pack.Item1);
			exp += pack.Item2;
			Assert.Equal(exp, Profile.ExpPoint);
			Assert.Equal(EN_LANG.PURCHASE_TITLE, Run.Text("POPUP_SMALL/TITLE_TEXT"));
			Run.Tap("BTN_CLOSE");
			Assert.Equal(exp + " EXP", Run.Text("PROFILE_INFO/PTS"));
		}
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_UNLIMITED_PTS));

		PayFor("BTN_UNLIM_EXP");
		Assert.Equal(exp + 999999, Profile.ExpPoint);
		Assert.Equal(CONST.UNLIMITED_PTS_KEY, PlayerPrefs.GetInt(CONST.KEY_UNLIMITED_PTS));
		Run.Tap("BTN_CLOSE");
		foreach (string refused in new[] { "BTN_100_EXP", "BTN_700_EXP", "BTN_UNLIM_EXP", "BTN_DOUBLE_EXP" })
		{
			Assert.True(Grey(refused));
			Run.Tap(refused);
			Assert.False(Run.PopupOpen);
		}
		Run.NoErrors();
	}

	[Fact]
	public void GeneratorsSkatersAndLevelsAreGrantedAndGreyed()
	{
		BillingService.TestPaid = EveryProduct;
		ToShop();
		PayFor("BTN_DOUBLE_EXP");
		Assert.Equal(200, Profile.EXPMultiplier(100));
		Run.Tap("BTN_CLOSE");
		PayFor("BTN_QUAD_EXP");
		Assert.Equal(400, Profile.EXPMultiplier(100));
		Run.Tap("BTN_CLOSE");
		Assert.True(Grey("BTN_DOUBLE_EXP") && Grey("BTN_QUAD_EXP"));

		Run.Tap("BTN_RIGHT_ARROW");
		Assert.False(Profile.AllCharactersUnlocked());
		PayFor("BTN_UNLOCK_ALL_SKATERS");
		Assert.True(Profile.AllCharactersUnlocked());
		Run.Tap("BTN_CLOSE");
		foreach (var level in new[] { Tuple.Create("BTN_LEVEL_5", 4), Tuple.Create("BTN_LEVEL_6", 5) })
		{
			Assert.True(Profile.IsLevelLocked(level.Item2));
			PayFor(level.Item1);
			Assert.False(Profile.IsLevelLocked(level.Item2));
			Run.Tap("BTN_CLOSE");
		}
		Assert.True(Grey("BTN_UNLOCK_ALL_SKATERS") && Grey("BTN_LEVEL_5") && Grey("BTN_LEVEL_6"));
		Run.Tap("BTN_LEVEL_5");
		Assert.False(Run.PopupOpen);
		Assert.Equal(AppType.Lite, CONST.APP_TYPE);
		Run.NoErrors();
	}

	[Fact]
	public void UpgradeToTheFullVersionSwitchesTheAppTypeAndTheMainMenu()
	{
		BillingService.TestPaid = new[] { Id(IAPKeys.ProductKeys.BUNDLE_UPGRADE) };
		ToUpgrade();
		PayFor("PURCHASE");
		Assert.Equal(AppType.Paid, CONST.APP_TYPE);
		Assert.Contains(CONST.GetBundelPopUpText(Id(IAPKeys.ProductKeys.BUNDLE_UPGRADE)).ToUpper(), Body.ToUpper());
		// the grant's own pop-up takes the place of the screen's, whose close would have left: back
		Run.Tap("BTN_CLOSE");
		Assert.Equal(CONST.UPGRADE_LITE, Engine.CurrentScene);
		Run.Tap("BACK_ARROW");
		Run.UntilScene(CONST.MAIN_MENU);
		Engine.Run(5);
		Assert.False(Run.Find("FREE_SKATE").GetComponent<UIButton>().IsHidden());
		Assert.True(Run.Find("FULL_VERSION").GetComponent<UIButton>().IsHidden());
		Run.NoErrors();
	}

	[Fact]
	public void RestoredPurchasesAreGrantedAsPurchasesAre()
	{
		BillingService.TestPaid = new[] { Id(IAPKeys.ProductKeys.BUNDLE_UNLOCK_LEVELS), Id(IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP) };
		ToProfiles();
		WaitForTheStore("BTN_RESTORE");
		Assert.True(Profile.AllRegularLevelsUnlocked());
		Assert.True(Profile.UnlockDoubleEXPGenerator);
		Assert.Contains(EN_LANG.IAP_RESTORED.ToUpper(), Body);
		Run.NoErrors();
	}
}
