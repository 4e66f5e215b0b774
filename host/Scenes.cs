// The scene table: one entry for each scene the game loads, in build order. Each entry builds
// the objects that scene holds, with the scripts on them and the inspector values they read.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		if (Engine.Scenes.Count > 0) return;
		Engine.AddScene("RR_INTRO", () => {});
	}
}
