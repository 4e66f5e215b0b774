// The start: plays Unity's part. It loads the first scene (or the one named on the command
// line), runs frames and reads the player's input from standard input, one command a line:
// frames N, tap NAME, key NAME, hold KEY N, swipe X0 Y0 X1 Y1, drag NAME X Y, gui LABEL, type TEXT, screen W H,
// load SCENE, show, quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Application.persistentDataPath = Environment.GetEnvironmentVariable("RR_DATA") ?? Path.Combine(Environment.CurrentDirectory, "data");
		Screen.width = 800;
		Screen.height = 480;
		// the game's score server is not rebuilt: a stand-in on this machine answers for it,
		// unless RR_WWW_HOST is set already (set empty, the score host stays unreachable)
		if (Environment.GetEnvironmentVariable("RR_WWW_HOST") == null) new ScoreServer().Use();
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : Engine.Scenes[0].Key);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line.Trim());
		if (!Engine.QuitRequested) Engine.Quit();
		return 0;
	}

	static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "": break;
			case "frames": Engine.Run(int.Parse(arg)); break;
			case "tap": if (!Engine.Tap(arg)) Console.WriteLine("> no active control named " + arg); Engine.Run(1); break;
			case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Run(1); break;
			case "hold": Engine.Hold((KeyCode)Enum.Parse(typeof(KeyCode), arg.Split(' ')[0]), int.Parse(arg.Split(' ')[1])); Engine.Run(1); break;
			case "swipe": float[] p = Array.ConvertAll(arg.Split(' '), s => float.Parse(s, CultureInfo.InvariantCulture)); Engine.Swipe(p[0], p[1], p[2], p[3]); Engine.Run(5); break;
			case "drag": string[] d = arg.Split(' '); if (!Engine.Drag(d[0], float.Parse(d[1], CultureInfo.InvariantCulture), float.Parse(d[2], CultureInfo.InvariantCulture))) Console.WriteLine("> no active control named " + d[0]); Engine.Run(1); break;
			case "gui": Engine.Gui(arg); Engine.Run(1); break;
			case "type": if (!Engine.Type(arg)) Console.WriteLine("> no keyboard is open"); Engine.Run(1); break;
			case "screen": Screen.width = int.Parse(arg.Split(' ')[0]); Screen.height = int.Parse(arg.Split(' ')[1]); Engine.Run(1); break;
			case "load": Engine.LoadScene(arg); Engine.Run(1); break;
			case "show": Console.Write(Engine.Show()); break;
			case "quit": Engine.Quit(); break;
			default: Console.WriteLine("> unknown command: " + command); break;
		}
	}
}
