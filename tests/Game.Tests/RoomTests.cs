using UnityEngine;
using Xunit;

// Issue "Character room and skateboard room": choosing the skater, the outfit, the shoes, the
// stance and the stats, then the board, trucks and wheels, as a player does after CAREER.
public class RoomTests
{
	static PlayerProfile Profile { get { return PlayerProfileManager.GetCurrentProfile(); } }

	// a button that leads to another scene, and that scene set up
	static void Enter(string button, string scene)
	{
		Run.Tap(button);
		Run.UntilScene(scene);
		Engine.Run(20);
	}

	// main menu -> CAREER -> the character room, its tutorial offer answered No
	static void ToCharacterRoom(int exp = PLAYER_CONST.DEFAULT_EXP_PTS)
	{
		Run.ToMainMenu();
		Profile.ExpPoint = exp;
		Enter("CAREER", CONST.CHARA_MOD);
		Run.Tap("BTN_NO");
		Engine.Run(20);
	}

	static void ToSkateboardRoom()
	{
		ToCharacterRoom();
		Enter("BTN_CONTINUE", CONST.SKATE_MOD);
	}

	// a tab slides out and the next one in; input is locked meanwhile
	static void Tab(string button)
	{
		Run.Tap(button);
		Engine.Run(35);
	}

	static string Body { get { return Run.Text("BODY_TEXT").Trim(); } }

	[Fact]
	public void CareerGoesThroughBothRoomsToTrackSelectionAndBack()
	{
		Run.ToMainMenu();
		Enter("CAREER", CONST.CHARA_MOD);
		Assert.Equal(EN_LANG.TUTORIAL_INFO.ToUpper(), Body);
		Assert.True(Profile.HasShownTutorial());
		Assert.NotNull(Run.Find("CharacterHolder/SKATER_1"));
		Run.Tap("BTN_NO");
		Assert.False(Run.PopupOpen);

		Enter("BTN_CONTINUE", CONST.SKATE_MOD);
		Run.Key(KeyCode.Backspace);
		Run.UntilScene(CONST.CHARA_MOD);
		Engine.Run(20);
		Assert.False(Run.PopupOpen);	// the tutorial is offered once
		Enter("BTN_CONTINUE", CONST.SKATE_MOD);
		Enter("BTN_BACK", CONST.CHARA_MOD);
		Enter("BTN_CONTINUE", CONST.SKATE_MOD);
		Run.NoErrors();
		Run.Tap("BTN_CONTINUE");
		Run.UntilScene(CONST.LEVEL_SELECTION);
	}

	[Fact]
	public void BackClosesAnOpenPopupFirst()
	{
		ToSkateboardRoom();
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("UPGRADE_BOARD/BTN_UNLOCK");
		Assert.True(Run.PopupOpen);
		Run.Key(KeyCode.Escape);
		Assert.False(Run.PopupOpen);
		Assert.Equal(CONST.SKATE_MOD, Engine.CurrentScene);
		Run.Key(KeyCode.Escape);
		Run.UntilScene(CONST.CHARA_MOD);
		Engine.Run(20);

		Run.Tap("CHAR_SELECTION/BTN_UPGRADE");
		Engine.Run(35);
		Run.Tap("BTN_CONTINUE");
		Assert.Equal(EN_LANG.UPGRADING_INFO.ToUpper(), Body);
		Run.Key(KeyCode.Escape);
		Assert.False(Run.PopupOpen);
		Run.Key(KeyCode.Backspace);	// cancels the upgrade
		Engine.Run(35);
		Assert.Equal(CONST.CHARA_MOD, Engine.CurrentScene);
		Assert.Equal("PLAYER", Run.Find("TITLES").GetComponent<UIStateToggleBtn>().StateName);
		Enter("BTN_BACK", CONST.MAIN_MENU);
		Run.NoErrors();
	}

	[Fact]
	public void ArrowsAndSwipesBrowseTheSkatersAndAnUnlockedOneIsChosen()
	{
		ToCharacterRoom();
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(EN_LANG.CHARACTER_TITLE[1].ToUpper(), Run.Text("CHAR_SELECTION/TITLE_TEXT"));
		Assert.Equal(EN_LANG.CHARACTER_BIO[1].ToUpper(), Run.Text("CHAR_SELECTION/DESC_TEXT"));
		Assert.Equal(1, Profile.CharacterProfileID);
		Assert.NotNull(Run.Find("CharacterHolder/SKATER_2"));
		Assert.Null(Run.Find("CharacterHolder/SKATER_1"));

		Engine.Swipe(350, 200, 150, 200);
		Engine.Run(5);
		Engine.Swipe(350, 200, 150, 200);
		Engine.Run(5);
		Assert.Equal(EN_LANG.CHARACTER_TITLE[3].ToUpper(), Run.Text("CHAR_SELECTION/TITLE_TEXT"));
		Assert.Equal("500", Run.Text("CHAR_SELECTION/COST_TEXT"));
		Assert.NotNull(Run.Find("LOCK_PAD"));
		Assert.Equal(2, Profile.CharacterProfileID);	// a locked skater is only shown

		Engine.Swipe(780, 200, 560, 200);	// outside the skater
		Engine.Run(5);
		Engine.Swipe(300, 200, 250, 200);	// too short
		Engine.Run(5);
		Assert.Equal(EN_LANG.CHARACTER_TITLE[3].ToUpper(), Run.Text("CHAR_SELECTION/TITLE_TEXT"));
		Engine.Swipe(150, 200, 350, 200);
		Engine.Run(5);
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal(EN_LANG.CHARACTER_TITLE[7].ToUpper(), Run.Text("CHAR_SELECTION/TITLE_TEXT"));
		Run.NoErrors();
	}

	[Fact]
	public void ASkaterIsUnlockedWithEnoughExpOnly()
	{
		ToCharacterRoom(600);
		for (int i = 0; i < 3; i++) Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("CHAR_SELECTION/BTN_UNLOCK");
		Assert.Equal(EN_LANG.ONPURCHASE_ITEM.ToUpper(), Body);
		Run.Tap("BTN_YES");
		Assert.Equal(100, Profile.ExpPoint);
		Assert.Equal("-500", Run.Text("EXP_SUB"));
		Assert.False(Profile.IsCharacterLocked(3));
		Assert.Equal(3, Profile.CharacterProfileID);
		Assert.Null(Run.Find("LOCK_PAD"));

		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("CHAR_SELECTION/BTN_UNLOCK");
		Assert.Equal(EN_LANG.EMPTY_EXP.ToUpper(), Body);
		Run.Tap("BTN_NO");
		Assert.False(Run.PopupOpen);	// no video offer: no ad is loaded
		Assert.True(Profile.IsCharacterLocked(4));
		Assert.Equal(100, Profile.ExpPoint);
		Run.Tap("CHAR_SELECTION/BTN_UNLOCK");
		Run.Tap("BTN_YES");
		Run.UntilScene(CONST.SKATE_SHOP);
		Assert.Equal(4, PlayerPrefs.GetInt("LOCKER_PREVIEW_CHAR"));
	}

	[Fact]
	public void UpgradesPreviewAtTheirCostAndConfirmOrCancel()
	{
		ToCharacterRoom(250);
		Profile.UpgradeCharacterSpeed(0, 35);	// 95 of 100
		Run.Tap("CHAR_SELECTION/BTN_UPGRADE");
		Engine.Run(35);
		Run.Tap("BTN_SPEED");
		Run.Tap("BTN_SPEED");	// over 100: refused, nothing taken
		Assert.Equal("100%", Run.Text("UPGRADE_PANEL/SPEED/TEXT"));
		Run.Tap("BTN_OLLIE");
		Run.Tap("BTN_BALANCE");
		Assert.Equal("65%", Run.Text("UPGRADE_PANEL/OLLIE/TEXT"));
		Assert.Equal("100 EXP", Run.Text("PROFILE_INFO/PTS"));
		Assert.Equal(250, Profile.ExpPoint);	// only a preview

		Run.Tap("OUTFIT_BTN");
		Assert.Equal(EN_LANG.UPGRADING_INFO.ToUpper(), Body);
		Run.Tap("BTN_CLOSE");
		Run.Tap("CANCEL");
		Engine.Run(35);
		Assert.Equal(250, Profile.ExpPoint);
		Assert.Equal(35, Profile.GetSpeedByCharacter(0));
		Assert.Equal("250 EXP", Run.Text("PROFILE_INFO/PTS"));

		Run.Tap("CHAR_SELECTION/BTN_UPGRADE");
		Engine.Run(35);
		Run.Tap("BTN_SPIN");
		Run.Tap("BTN_SPIN");
		Run.Tap("BTN_OLLIE");
		Run.Tap("BTN_BALANCE");
		Run.Tap("BTN_BALANCE");
		Run.Tap("BTN_SPEED");	// the EXP held runs out
		Assert.Equal(EN_LANG.EMPTY_EXP.ToUpper(), Body);
		Run.Tap("BTN_NO");
		Assert.Equal("0 EXP", Run.Text("PROFILE_INFO/PTS"));
		Run.Tap("CONFIRM");
		Engine.Run(70);
		Assert.Equal(0, Profile.ExpPoint);
		Assert.Equal(10, Profile.GetSpinByCharacter(0));
		Assert.Equal(5, Profile.GetOllieByCharacter(0));
		Assert.Equal(10, Profile.GetBalanceByCharacter(0));
		Assert.Equal("0 EXP", Run.Text("PROFILE_INFO/PTS"));
		Assert.Equal("70%", Run.Text("UPGRADE_PANEL/SPIN/TEXT"));
		Run.NoErrors();
	}

	[Fact]
	public void OutfitsShoesAndStance()
	{
		ToCharacterRoom(300);
		Run.Tap("BTN_STANCE_REGULAR");
		Assert.Equal(StanceType.Goofy, Profile.StanceState);
		Assert.Null(Run.Find("BTN_STANCE_REGULAR"));
		Run.Tap("BTN_STANCE_GOOFY");
		Assert.Equal(StanceType.Regular, Profile.StanceState);

		Tab("OUTFIT_BTN");
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(EN_LANG.OUTFIT_TITLE[1], Run.Text("OUTFIT/TITLE_TEXT"));
		Assert.Equal("250 EXP", Run.Text("OUTFIT/COST_TEXT"));
		Assert.NotNull(Run.Find("LOCK_PAD"));
		Assert.Equal(0, Profile.GetOutFitByCharacter(0));
		Run.Tap("BTN_CONTINUE");
		Assert.Equal(EN_LANG.LOCKED_INFO.ToUpper(), Body);
		Run.Tap("BTN_CLOSE");
		Run.Tap("OUTFIT/BTN_UNLOCK");
		Run.Tap("BTN_YES");
		Assert.Equal(50, Profile.ExpPoint);
		Assert.False(Profile.IsOutfitLocked(0, 1));
		Assert.Equal(1, Profile.GetOutFitByCharacter(0));
		Assert.NotNull(Run.Find("OUTFIT/OWNED"));
		Material outfit = Run.Find("SKATER_1/outfit").GetComponent<Renderer>().material;
		Assert.Equal("OUTFIT_1B", outfit.mainTexture.name);
		Assert.Equal("Tellatix/RR_Basic", outfit.shader.name);

		Tab("SHOES_BTN");
		Assert.Equal(EN_LANG.SHOE_TITLE[0].ToUpper(), Run.Text("SHOES/TITLE_TEXT"));
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal(EN_LANG.SHOE_TITLE[1].ToUpper(), Run.Text("SHOES/TITLE_TEXT"));
		Assert.Equal(1, Profile.GetShoeByCharacter(0));
		Assert.Equal(50, Profile.ExpPoint);
		Run.NoErrors();
	}

	[Fact]
	public void TheShopIsReachedFromEitherRoomWhichReopensOnTheSameTab()
	{
		ToCharacterRoom(100);
		Run.Tap("CHAR_SELECTION/BTN_UPGRADE");
		Engine.Run(35);
		Run.Tap("BTN_SPEED");
		Run.Tap("BTN_SPIN");
		Run.Tap("BTN_SPIN");
		Run.Tap("BTN_YES");	// the EXP ran out: to the shop
		Run.UntilScene(CONST.SKATE_SHOP);
		Assert.Equal((int)LockerRoomState.PlayerUpgrade, PlayerPrefs.GetInt("LOCKER_ROOM_STATE"));

		Engine.LoadScene(CONST.CHARA_MOD);
		Engine.Run(35);
		Assert.Equal("UPGRADE", Run.Find("TITLES").GetComponent<UIStateToggleBtn>().StateName);
		Assert.Equal("65%", Run.Text("UPGRADE_PANEL/SPIN/TEXT"));	// the preview is kept
		Assert.Equal("0 EXP", Run.Text("PROFILE_INFO/PTS"));
		Assert.Equal(100, Profile.ExpPoint);
		Engine.LoadScene(CONST.CHARA_MOD);
		Engine.Run(35);
		Assert.Equal("PLAYER", Run.Find("TITLES").GetComponent<UIStateToggleBtn>().StateName);

		Enter("BTN_CONTINUE", CONST.SKATE_MOD);
		Tab("WHEELS_BTN");
		Run.Tap("BTN_BUY_PTS");
		Run.UntilScene(CONST.SKATE_SHOP);
		Assert.Equal((int)SkateShopState.WheelsSelection, PlayerPrefs.GetInt("SKATEBOARD_ROOM_STATE"));
		Engine.LoadScene(CONST.SKATE_MOD);
		Engine.Run(20);
		Assert.Equal("ON", Run.Find("WHEELS_BTN").GetComponent<UIStateToggleBtn>().StateName);
		Assert.Equal(0, PlayerPrefs.GetInt("SKATEBOARD_ROOM_STATE"));
	}

	[Fact]
	public void BoardsTrucksAndWheelsAreChosenWhenUnlocked()
	{
		ToSkateboardRoom();
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(1, Profile.BoardIndex);
		Assert.Equal(EN_LANG.BOARD_TITLE[1].ToUpper(), Run.Text("UPGRADE_BOARD/TITLE_TEXT"));
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal(EN_LANG.BOARD_TITLE[12].ToUpper(), Run.Text("UPGRADE_BOARD/TITLE_TEXT"));
		Assert.Equal(0, Profile.BoardIndex);
		Assert.NotNull(Run.Find("LOCK_PAD"));
		Run.Tap("UPGRADE_BOARD/BTN_UNLOCK");
		Assert.Equal(EN_LANG.BOARD_HOWTO[12].ToUpper(), Body);
		Run.Tap("BTN_CLOSE");
		foreach (string refused in new[] { "BTN_CONTINUE", "TRUCKS_BTN", "BTN_BUY_PTS" })
		{
			Run.Tap(refused);
			Assert.Equal(EN_LANG.LOCKED_INFO.ToUpper(), Body);
			Run.Tap("BTN_CLOSE");
		}
		Engine.Run(35);
		Assert.Equal(CONST.SKATE_MOD, Engine.CurrentScene);
		Assert.Equal("ON", Run.Find("BOARD_BTN").GetComponent<UIStateToggleBtn>().StateName);
		Run.Tap("BTN_RIGHT_ARROW");

		Tab("TRUCKS_BTN");
		Assert.Equal("EIGHT_PACK", Run.Find("TIGHTNESS").GetComponent<UIStateToggleBtn>().StateName);
		Run.Tap("BTN_MINUS");
		Run.Tap("BTN_MINUS");
		Run.Tap("BTN_MINUS");
		Assert.Equal((int)TruckLevel.TIGHTEST, PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE));
		Run.Tap("BTN_PLUS");
		Run.Tap("TIGHTNESS");
		Assert.Equal((int)TruckLevel.LOOSE, PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE));
		Assert.Equal("LOOSE", Run.Find("TIGHTNESS").GetComponent<UIStateToggleBtn>().StateName);
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal(EN_LANG.TRUCK_TITLE[4].ToUpper(), Run.Text("UPGRADE_TRUCKS/TITLE_TEXT"));
		Assert.Equal(0, Profile.TruckIndex);
		Run.Tap("BTN_RIGHT_ARROW");

		Tab("WHEELS_BTN");
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(2, Profile.WheelIndex);
		Engine.Swipe(350, 200, 150, 200);
		Engine.Run(5);
		Assert.Equal(EN_LANG.WHEEL_TITLE[3].ToUpper(), Run.Text("UPGRADE_WHEELS/TITLE_TEXT"));
		Assert.Equal(2, Profile.WheelIndex);
		Run.NoErrors();
	}
}
