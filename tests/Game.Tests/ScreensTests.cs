/*
 * Builds the tutorial and credits screens on a fresh stage with the audio already in each screen's
 * context. It then checks where their labels are drawn as time passes, and that BACK or Escape
 * returns to "start". Audio, LabelY and Leave are shared by both tests, and both run once with
 * Escape and once with the BACK button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The tutorial and credits screens.
public class ScreensTests
{
	// The audio as the main menu leaves it when it loads the screen.
	static AudioController Audio(SoundContext context)
	{
		Stage.Fresh();
		Stage.MainCamera();
		AudioController ac = AudioController.Instance;
		Host.Frame();
		ac.currentContext = context;
		return ac;
	}

	/// <summary>
	/// Takes the last matching draw, so it gives the label's position in the newest frame; Last
	/// throws if the label was never drawn.
	/// </summary>
	static float LabelY(string text) { return Host.Drawn.Last(d => d.Kind == "Label" && d.Text == text).Rect.y; }

	// BACK or Escape: the main menu's context, the back sound, the music faded out and stopped, "start".
	static void Leave(AudioController ac, bool escape)
	{
		// The loading-menu music must be playing before the screen is left and must be stopped
		// three seconds after.
		Music_Basic music = (Music_Basic)ac.spotMusic["loadingMenu_bg"];
		Assert.True(music.iAmPlaying);
		if (escape) Host.Tap("escape");
		else Host.ClickButton("BACK");
		Host.Frame();
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal(SoundContext.MAINMENU, ac.currentContext);
		Assert.Contains("loadMenuContinueBack", Host.Played);
		Host.RunSeconds(3);
		Assert.False(music.iAmPlaying);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheTutorialScrollsItsStepsIntoTheWindowAndGoesBack(bool escape)
	{
		AudioController ac = Audio(SoundContext.TUTORIAL);
		tutorial t = new GameObject("tutorial").AddComponent<tutorial>();
		t.home_screen_background = Stage.Texture("background", 1280, 1024);
		t.home_screen_logo = Stage.Texture("logo", 512, 128);
		t.credwindow_background = Stage.Texture("window", 650, 810);
		t.howto_button = Stage.Texture("howto", 256, 64);
		t.tutStrings = Enumerable.Range(1, 10).Select(i => "step " + i).ToArray();

		Host.RunSeconds(1.9f);
		// After 1.9 seconds step 1 is still 610 below the window offset of 105.
		Assert.Equal(105 + 610, LabelY("step 1"));
		Assert.Contains("loadingMenu", Host.Played);
		Host.RunSeconds(16);
		for (int i = 0; i < 10; i++)
		{
			// After 16 more seconds each step i rests within 7 above 75 + 60·i, e.g. step 3 (i =
			// 2) lies between 188 and 195 below 105.
			float y = LabelY("step " + (i + 1)) - 105;
			Assert.InRange(y, 75 + i * 60 - 7, 75 + i * 60);
		}
		Leave(ac, escape);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheCreditsFadeInScrollAroundAndGoBack(bool escape)
	{
		AudioController ac = Audio(SoundContext.CREDITS);
		credits c = new GameObject("credits").AddComponent<credits>();
		c.home_screen_background = Stage.Texture("background", 1280, 1024);
		c.home_screen_logo = Stage.Texture("logo", 512, 128);
		c.credwindow_background = Stage.Texture("window", 650, 810);
		c.bylines = Stage.Texture("bylines", 256, 64);
		c.creditlines = new[] { "made by", "someone" };

		// The fade-in flag is still off at 0.6 seconds and turns on within the next two frames.
		Host.RunSeconds(0.6f);
		Assert.False(c.b_fade_in);
		Host.Frames(2);
		Assert.True(c.b_fade_in);
		Assert.Contains("loadingMenu", Host.Played);

		Host.RunSeconds(10);
		// At about 10.6 seconds: 105 + 20 + 650 − 319 = 456, checked to one decimal place.
		Assert.Equal(105 + 20 + 650 - 0.5f * 638, LabelY("someone"), 1);
		Host.RunSeconds(46);
		// At about 56.6 seconds the offset term is half of 3398 − 3301, i.e. 48.5, giving 726.5,
		// so the text has come round again.
		Assert.Equal(105 + 20 + 650 - 0.5f * (3398 - 3301), LabelY("someone"), 1);
		Leave(ac, escape);
	}
}
