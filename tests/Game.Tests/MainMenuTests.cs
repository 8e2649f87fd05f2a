/*
 * Gives the start screen its textures on a fresh stage, then checks it through drawn buttons and
 * simulated clicks. The checks cover which level each button loads, which sound context the
 * AudioController switches to, and how the buttons scale with the screen. They also cover the
 * one-time clearing of preferences, the fade-in delay and the hover sound. Button(i) is the i-th
 * button drawn in the last frame: play, how-to, settings and credits, in that order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The main menu.
public class MainMenuTests
{
	static start Menu()
	{
		Stage.Fresh();
		Stage.MainCamera();
		start menu = new GameObject("start").AddComponent<start>();
		menu.home_screen_background = Stage.Texture("background", 1280, 1024);
		menu.home_screen_logo = Stage.Texture("logo", 512, 128);
		menu.play_game_button = Stage.Texture("play", 256, 64);
		menu.create_game_button = Stage.Texture("howto", 256, 64);
		menu.settings_button = Stage.Texture("settings", 256, 64);
		menu.credits_button = Stage.Texture("credits", 256, 64);
		menu.introSkin = new GUISkin();
		return menu;
	}

	static GUI.Drawn Button(int index) { return Host.Drawn.Where(d => d.Kind == "Button").ElementAt(index); }

	[Fact]
	public void TheCreditsButtonFadesTheMusicAndLoadsTheCredits()
	{
		Menu();
		Host.Frames(30);
		AudioController ac = AudioController.Instance;
		Assert.Equal(SoundContext.MAINMENU, ac.currentContext);
		Assert.Contains("mainMenu_x2", Host.Played);
		// At the default size the credits button sits at (760, 839), 256 × 64. The click hits its
		// centre.
		Assert.Equal(new Rect(760, 839, 256, 64), Button(3).Rect);

		Host.Click(760 + 128, 839 + 32);

		Assert.Equal("credits", Application.loadedLevelName);
		Assert.Equal(SoundContext.CREDITS, ac.currentContext);
		Assert.Contains("menuSelect", Host.Played);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(0, "singlePlay 1", SoundContext.LOADMENU)]
	[InlineData(1, "tutorial", SoundContext.TUTORIAL)]
	[InlineData(2, "config", SoundContext.SETTINGS)]
	public void EachOtherButtonLoadsItsLevelUnderItsContext(int index, string level, SoundContext context)
	{
		Menu();
		Host.Frames(3);
		Rect r = Button(index).Rect;

		Host.Click(r.x + 1, r.y + 1);

		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(context, AudioController.Instance.currentContext);
	}

	[Fact]
	public void ButtonsScaleFromTheAuthoredScreenSize()
	{
		Menu();
		Screen.width = 1920;
		Screen.height = 1080;
		Host.Frames(2);

		// The layout is authored for 1280 × 1024. x and width scale by 1920 / 1280 = 1.5 (760 to
		// 1140, 256 to 384). y and height scale by 1080 / 1024, so 455 becomes about 479.9.
		Assert.Equal(new Rect(1140, 455 * 1080f / 1024, 384, 64 * 1080f / 1024), Button(0).Rect);
	}

	[Fact]
	public void FirstRunClearsThePreferencesOnlyOnce()
	{
		Menu();
		PlayerPrefs.SetInt("highscoreInfinity", 5);
		Host.Frames(2);
		// The first start removes the stored key and writes betaBuild as "0.8".
		Assert.False(PlayerPrefs.HasKey("highscoreInfinity"));
		Assert.Equal("0.8", PlayerPrefs.GetString("betaBuild"));

		PlayerPrefs.SetInt("highscoreInfinity", 5);
		Host.Reset();
		// After the reset, a new start with this prefs file leaves the key alone. The clearing
		// does not repeat.
		Host.PrefsFile = System.IO.Path.Combine(Stage.Data, "prefs.txt");
		new GameObject("start").AddComponent<start>();
		Host.Frame();
		Assert.Equal(5, PlayerPrefs.GetInt("highscoreInfinity"));
	}

	[Fact]
	public void TheMenuFadesInAfterItsDelay()
	{
		start menu = Menu();
		// The fade-in begins between 0.6 and 0.7 s.
		Host.RunSeconds(0.6f);
		Assert.False(menu.b_fade_in);
		Host.RunSeconds(0.1f);
		Assert.True(menu.b_fade_in);
	}

	[Fact]
	public void HoveringAButtonPlaysTheHoverSoundAndLeavingStopsIt()
	{
		Menu();
		Host.Frames(3);
		// (770, 465) lies inside button 0, whose corner is (760, 455).
		Host.MoveMouse(760 + 10, 455 + 10);
		Host.Frame();
		Assert.True(Host.IsPlaying("menuHover"));

		Host.MoveMouse(10, 10);
		Host.Frame();
		Assert.False(Host.IsPlaying("menuHover"));
	}
}
