/*
 * Does the engine's part for the main menu: creates the objects the `start` script needs, runs
 * frames on the engine stand-in, prints what the menu drew, clicks the credits button and prints
 * the level that was loaded and the sounds that played.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
	static Texture2D Blank(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

	static void Main()
	{
		Host.PrefsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "menu-example-prefs.txt");
		Host.LevelLoader = level => Console.WriteLine("level loaded: " + level);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();

		// What the Inspector holds for the menu: blank placeholder art and a skin.
		start menu = new GameObject("start").AddComponent<start>();
		menu.home_screen_background = Blank("home_screen_background", 1280, 1024);
		menu.home_screen_logo = Blank("home_screen_logo", 512, 128);
		menu.play_game_button = Blank("play_game_button", 256, 64);
		menu.create_game_button = Blank("howto_button", 256, 64);
		menu.settings_button = Blank("settings_button", 256, 64);
		menu.credits_button = Blank("credits_button", 256, 64);
		menu.introSkin = new GUISkin();

		Host.RunSeconds(2);
		Console.WriteLine("the menu drew:");
		GUI.Drawn credits = null;
		foreach (GUI.Drawn d in Host.Drawn)
		{
			Console.WriteLine("  " + d.Kind + " " + d.Rect + " " + (d.Texture ?? d.Text) + " alpha " + d.Color.a.ToString("F2"));
			if (d.Kind == "Button") credits = d;
		}

		Console.WriteLine("clicking the credits button");
		Host.Click(credits.Rect.x + credits.Rect.width / 2, credits.Rect.y + credits.Rect.height / 2);
		Console.WriteLine("loaded level: " + Application.loadedLevelName);
		Console.WriteLine("sounds played: " + string.Join(", ", Host.Played));
	}
}
