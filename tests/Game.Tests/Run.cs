using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the start's own scene table, as the host does, on a data folder of
// the tests' own, and plays the player's part.
static class Run
{
	static readonly string DataPath = Path.Combine(Path.GetTempPath(), "rr-game-tests-" + Environment.ProcessId);
	static readonly AppType BuildAppType = CONST.APP_TYPE;

	// a fresh install, started until the main menu asks for the player's name
	public static void FreshStart()
	{
		Engine.Reset();
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		Application.persistentDataPath = DataPath;
		Engine.Reset();
		CONST.APP_TYPE = CONST.AppTypeLite = BuildAppType;
		Start();
	}

	// the app is closed and started again on the same data
	public static void Restart()
	{
		Engine.Quit();
		Engine.Reset();
		Start();
	}

	static void Start()
	{
		Scenes.Register();
		Engine.LoadScene(Scenes.INTRO);
		UntilScene(CONST.MAIN_MENU);
		Engine.Run(30);
	}

	// a fresh install, the name typed, at the main menu
	public static void ToMainMenu(string name = "bob")
	{
		FreshStart();
		Type(name);
		Tap("BTN_CONFIRM");
		Engine.Run(10);
	}

	public static void UntilScene(string scene)
	{
		for (int i = 0; i < 600 && Engine.CurrentScene != scene; i++) Engine.Frame();
		Assert.Equal(scene, Engine.CurrentScene);
	}

	public static void Tap(string name)
	{
		Assert.True(Engine.Tap(name), "no control to tap: " + name);
		Engine.Run(2);
	}

	public static void Key(KeyCode key)
	{
		Engine.Key(key);
		Engine.Run(2);
	}

	public static void Type(string text)
	{
		Assert.True(Engine.Type(text), "no keyboard is open");
		Engine.Run(2);
	}

	public static GameObject Find(string path) { return Engine.FindActive(path).FirstOrDefault(); }

	public static string Text(string path) { return Find(path).GetComponent<SpriteText>().Text; }

	public static bool PopupOpen { get { return Find("POPUP_827(Clone)") != null; } }

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
