/*
 * Drives a single-player round into play and checks the in-game pause menu. Escape toggles a pause
 * that stops the time scale and the round clock and shows the menu. Resume and Exit leave the
 * pause, and Settings opens the input screen whose new sensitivity the game takes up on Escape.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The pause and in-game menu.
public class PauseTests
{
	/// <summary>
	/// Builds a fresh arena, starts an "Easy" round with 1, and runs 10.2 seconds so the round is
	/// under way before any key is pressed.
	/// </summary>
	static batSingleplay Playing()
	{
		Stage.Fresh();
		batSingleplay bat = Arena.Build();
		Arena.StartRound("Easy", 1);
		Host.RunSeconds(10.2f);
		return bat;
	}

	static void Escape()
	{
		Host.Tap("escape");
		// Two frames after the tap before the test reads any state.
		Host.Frames(2);
	}

	[Fact]
	public void EscapePausesAndResumesAndExitEndsTheGame()
	{
		batSingleplay bat = Playing();
		AudioController ac = AudioController.Instance;
		Escape();
		Assert.Equal(0, Time.timeScale);
		Assert.True(ac.gameIsPaused);
		Assert.True(bat.fadeToGray.enabled);
		Assert.True(bat.guiSettings.enabled && bat.guiResume.enabled && bat.guiExit.enabled);
		Assert.Contains("autofire", Host.Played);
		// The round clock tijd must not move over ten paused frames.
		float tijd = bat.tijd;
		Host.Frames(10);
		Assert.Equal(tijd, bat.tijd);

		Escape();
		Assert.Equal(1, Time.timeScale);
		Assert.False(ac.gameIsPaused);
		Assert.False(bat.fadeToGray.enabled || bat.guiResume.enabled);

		// Pausing again and clicking Resume must undo the pause just as Escape does.
		Escape();
		Arena.Click(Arena.Resume);
		Assert.Equal(1, Time.timeScale);
		Assert.False(ac.gameIsPaused);

		Escape();
		Arena.Click(Arena.Exit);
		// One frame after Exit, then the menu is back, the lists are emptied and the time scale is
		// 1 again, so leaving from a pause does not leave time stopped.
		Host.Frame();
		Assert.False(Arena.Menu.turnMenuOff);
		Assert.Equal(SoundContext.LOADMENU, ac.currentContext);
		Assert.Empty(bat.mapList);
		Assert.Empty(bat.balloonlist);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSettingsOpenFromThePauseMenuAndEscapeTakesTheNewSensitivity()
	{
		batSingleplay bat = Playing();
		Escape();
		Arena.Click(Arena.Settings);
		Assert.True(Arena.Inputs.settingsMenuOn);
		Assert.Equal(SoundContext.SETTINGS_FROM_GAME, AudioController.Instance.currentContext);
		Host.MoveMouse(0, 0);
		Host.ClickButton("Launcher +");
		// Each click is written to PlayerPrefs at once, before the screen is closed.
		Assert.Equal(3, PlayerPrefs.GetInt("inputSensitivity"));

		// Escape from the settings closes them and copies the saved 3 into the launcher, but the
		// game stays paused with the time scale at 0.
		Escape();
		Assert.False(Arena.Inputs.settingsMenuOn);
		Assert.Equal(3, bat.sensitivity);
		Assert.Equal(SoundContext.BUSTAMOVE, AudioController.Instance.currentContext);
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}
}
