using System.IO;
using UnityEngine;
using Xunit;

// The rules the start's jobs rest on: profiles, player names and the pad/keyboard navigation.
public class RulesTests
{
	[Fact]
	public void ProfilesAreCreatedWithUniqueNamesSelectedAndDeleted()
	{
		Run.FreshStart();
		PlayerProfileManager.DeleteAllProfile();
		Assert.Null(PlayerProfileManager.GetCurrentProfile());

		PlayerProfile ann = PlayerProfileManager.CreateNewProfile("ann", 0);
		Assert.Equal("ANN", ann.Name);
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_PLAYER_CURRENT_PROFILE));
		Assert.False(ann.IsBoardLocked(0));
		Assert.True(ann.IsBoardLocked(2));
		foreach (string refused in new[] { "Ann", "", "empty", "NAME" })
			Assert.Null(PlayerProfileManager.CreateNewProfile(refused, 1));

		PlayerProfileManager.CreateNewProfile("bo", 2);
		Assert.Equal("BO", PlayerProfileManager.GetCurrentProfile().Name);
		PlayerProfileManager.SetCurrentProfile(0);
		Assert.Equal("ANN", PlayerProfileManager.GetCurrentProfile().Name);

		Assert.False(PlayerProfileManager.DeleteProfileAtIndex(2));	// not the current one
		Assert.Null(PlayerProfileManager.GetProfileAtIndex(2));
		PlayerProfileManager.CreateNewProfile("cy", 3);
		Assert.False(PlayerProfileManager.DeleteProfileAtIndex(3));	// the current one: the first left takes over
		Assert.Equal("ANN", PlayerProfileManager.GetCurrentProfile().Name);
		Assert.True(PlayerProfileManager.DeleteProfileAtIndex(0));	// the last one
		Assert.Equal("EMPTY", PlayerProfileManager.GetProfileNameAtIndex(0));
	}

	[Fact]
	public void PlayerNamesKeepLettersAndDigitsUpToTheLimitAndRefuseTheDefaultName()
	{
		Assert.Equal("Sk8er", Utils.ValidateName(" Sk8 er!?"));
		Assert.Equal(CONST.MAX_PLAYER_NAME_LENGTH, Utils.ValidateName(new string('x', 40)).Length);
		foreach (string name in new[] { "player", "JOUEUR", "Spieler" })
			Assert.False(Utils.IsValidPlayerName(name));
		Assert.True(Utils.IsValidPlayerName("Players"));
	}

	static UIButton.CONTROL_STATE State(string name) { return Run.Find(name).GetComponent<UIButton>().controlState; }

	[Fact]
	public void KeyboardMovesAlongTheMenusNeighboursSkippingHiddenButtons()
	{
		Run.ToMainMenu();
		Run.Key(KeyCode.DownArrow);	// the first key takes the pad: the first item is highlighted
		Assert.Equal(UIButton.CONTROL_STATE.OVER, State("CAREER"));
		Run.Key(KeyCode.DownArrow);	// FREE_SKATE is hidden in the Lite build
		Assert.Equal(UIButton.CONTROL_STATE.OVER, State("FULL_VERSION"));
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, State("CAREER"));
		Run.Key(KeyCode.DownArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, State("BUY_POINT"));
		Run.Key(KeyCode.LeftArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, State("EXIT_GAME"));
		Run.Key(KeyCode.Return);
		Assert.True(Run.PopupOpen);
		Run.Key(KeyCode.UpArrow);	// the menu keeps still under a pop-up
		Assert.Equal(CONST.MAIN_MENU, Engine.CurrentScene);
		Assert.NotEqual(UIButton.CONTROL_STATE.OVER, State("CAREER"));
		Run.NoErrors();
	}
}
