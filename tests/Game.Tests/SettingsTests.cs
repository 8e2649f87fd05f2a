/*
 * Checks the input manager and the configuration screen. A binding is changed by clicking its
 * button and pressing a key, and the per-frame held and pressed flags are checked. Sensitivity and
 * music volume are written to PlayerPrefs, and a game arena built after Host.Reset reads them
 * back. A second test shows that an unknown key name in a slot never reads as pressed, and that
 * Escape leaves for "start".
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The input manager and the settings screen.
public class SettingsTests
{
	/// <summary>
	/// Carries the "inputs" tag, as every configMenu object in these tests does.
	/// </summary>
	static configMenu Inputs()
	{
		GameObject go = new GameObject("inputs");
		go.tag = "inputs";
		return go.AddComponent<configMenu>();
	}

	[Fact]
	public void TheConfigSceneRebindsAControlAndSavesTheSettingsForLaterLevels()
	{
		Stage.Fresh();
		configMenu inputs = Inputs();
		configuration config = new GameObject("configuration").AddComponent<configuration>();
		config.home_screen_background = Stage.Texture("background", 1280, 1024);
		Host.Frames(2);
		Assert.True(inputs.menuOn);
		Assert.True(Host.IsPlaying("configMenu"));

		// Clicking the "Space" button and then tapping f rebinds slot 2 to "F".
		Host.ClickButton("Space");
		Host.Tap("f");
		Host.Frame();
		Assert.Equal("F", inputs.inputString[2]);
		// Once f is held, slot 2 reads as down on the first frame only and as held after it.
		Host.Frame();
		Host.Hold("f");
		Host.Frame();
		Assert.True(inputs.isInputDown[2]);
		Host.Frame();
		Assert.True(inputs.isInput[2]);
		Assert.False(inputs.isInputDown[2]);

		Host.ClickButton("Launcher +");
		Host.ClickButton("Music -");
		Assert.Equal(3, PlayerPrefs.GetInt("inputSensitivity"));
		// The volume is compared to three decimal places.
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("musicVolume"), 3);

		Host.ClickButton("BACK");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);

		// A later run reads what was saved.
		Host.Reset();
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		Assert.Equal(3, bat.sensitivity);
		// The first two slots keep "LeftArrow" and "RightArrow" while the third is the rebound
		// "F".
		Assert.Equal(new[] { "LeftArrow", "RightArrow", "F" }, Arena.Inputs.inputString[..3]);
		Assert.Equal(0.4f, AudioController.Instance.mixer.getBusLevel("music"), 3);
	}

	[Fact]
	public void AnUnknownBindingIsIgnoredAndEscapeLeavesTheConfigScene()
	{
		Stage.Fresh();
		configMenu inputs = Inputs();
		// Slot 3 gets a name that is no key; it must not throw and must never report input.
		inputs.inputString[3] = "Nonsense";
		inputs.menuOn = true;
		Host.Frames(2);
		// Slot 2 still answers to space, its binding in this scene.
		Host.Hold("space");
		Host.Frame();
		Assert.True(inputs.isInput[2]);
		Assert.False(inputs.isInput[3]);

		Host.Tap("escape");
		Host.Frame();
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal(SoundContext.MAINMENU, AudioController.Instance.currentContext);
		Assert.Empty(Host.Exceptions);
	}
}
