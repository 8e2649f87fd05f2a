/*
 * Plays the three extra modes of the single-player scene end to end. Demo map files are written
 * first, every modus is unlocked through PlayerPrefs, and the Modes helpers click through the load
 * menu. The tests then play with simulated keys and time. Map turns lattice coordinates into the
 * text the game reads, taking each position from Arena.Slot, so tests place balls by lattice slot.
 * Checks over balloonlist test each entry for truth first, which in Unity is false for a destroyed
 * object.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The load menu's modes on the single-player scene (Arena): Breakus Outus, Infinity, Midnight Madness.
static class Modes
{
	// A map of balls (kind, lattice i, lattice j) in the maps' text form.
	public static string Map(params (int kind, int i, int j)[] balls)
	{
		// Invariant culture writes a value such as -1.9 with a point, whatever the machine's
		// locale.
		string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }
		// One "&kind#x#y" per ball, then "@Tester@Map@", the ball count and "@trackName@". A
		// single ball therefore gives "&0#x#y@Tester@Map@1@trackName@".
		return string.Concat(balls.Select(b => "&" + b.kind + "#" + F(Arena.Slot(b.i, b.j).x) + "#" + F(Arena.Slot(b.i, b.j).y))) + "@Tester@Map@" + balls.Length + "@trackName@";
	}

	// Clicks an entry of the menu's list right of its middle, clear of the pause texts' colliders.
	public static void Entry(int index)
	{
		// List entries are the buttons drawn with empty text, indexed in drawing order.
		GUI.Drawn d = Host.Drawn.Where(b => b.Kind == "Button" && b.Text == string.Empty).ElementAt(index);
		Host.Click(d.Rect.x + d.Rect.width * 0.7f, d.Rect.y + 10);
	}

	// With every modus unlocked and the given maps as round 1: Modus, a difficulty, the modus
	// (1 Breakus Outus, 2 Infinity, 3 Midnight Madness), round 1 where it has rounds, START.
	public static batSingleplay Play(int modus, string difficulty, params string[] maps)
	{
		// Stage.Fresh comes before the files are written, and Arena.Build reads them afterwards.
		Stage.Fresh();
		// maps[0] becomes Demo01_01, maps[1] becomes Demo01_02, and so on, so round 1 plays them
		// in order.
		for (int m = 0; m < maps.Length; m++)
			File.WriteAllText(Path.Combine(Stage.Data, "resources", "demo", "Demo01_" + (m + 1).ToString("00") + ".txt"), maps[m]);
		PlayerPrefs.SetString("_ul_ms", "1|1|1|1|");
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		Host.ClickButton("Modus");
		Host.ClickButton(difficulty);
		Entry(modus);
		// Infinity (2) has no rounds, so the round click is skipped.
		if (modus != 2) Entry(0);
		Host.ClickButton("START");
		return bat;
	}

	/// <summary>
	/// The intensity of every Light under scoreLights.
	/// </summary>
	public static float[] ScoreLights() { return GameObject.Find("scoreLights").GetComponentsInChildren<Light>().Select(l => l.intensity).ToArray(); }
}

// Infinity mode.
public class InfinityTests
{
	[Fact]
	public void InfinitySpawnsABalloonEveryFifteenSecondsScoresTheTimeAndSavesTheHighscore()
	{
		// Infinity on Easy, with no map files written.
		batSingleplay bat = Modes.Play(2, "Easy");
		Assert.Equal("Infinity Modus", bat.name_Round.text);
		Host.RunSeconds(16);
		// Sixteen seconds give exactly one incoming alert.
		Assert.Equal(1, Host.Played.Count(p => p == "incomingAlert"));
		Assert.Single(bat.balloonlist, b => b && b.rigidbody.mass == 3); // the shooter's balloon
		Assert.Equal(5 + 10 + 14, Arena.Score.playerScore); // tijd is still just under 15 at the third
		Host.Tap("escape");
		Host.Frame();
		Arena.Click(Arena.Exit);
		// Exiting stores the run's 29 as the highscore and brings the menu back.
		Assert.Equal(29, PlayerPrefs.GetInt("highscoreInfinity"));
		Assert.False(Arena.Menu.turnMenuOff);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALowerInfinityScoreKeepsTheHighscore()
	{
		Stage.Fresh();
		// A stored 1000 is above anything six seconds can score, so exiting must leave it.
		PlayerPrefs.SetInt("highscoreInfinity", 1000);
		Arena.Build();
		Host.Frames(2);
		Host.ClickButton("Modus");
		Modes.Entry(2);
		Host.ClickButton("START");
		Host.RunSeconds(6);
		Host.Tap("escape");
		Host.Frame();
		Arena.Click(Arena.Exit);
		Assert.Equal(1000, PlayerPrefs.GetInt("highscoreInfinity"));
		Assert.Empty(Host.Exceptions);
	}
}

// Breakus Outus.
public class BreakoutTests
{
	[Fact]
	public void TheBallBreaksABallDropsItsHangerTakesAPowerUpAndTheLastLostBallEndsTheGame()
	{
		// Water under the core on the ball's line, fire hanging on it alone, water beside the core.
		batSingleplay bat = Modes.Play(1, "Easy", Modes.Map((0, 0, -1), (1, 1, -2), (0, -1, 0)));
		GameObject ball = bat.breakout_balls[0];
		Host.Frames(30);
		// Before space is pressed, the ball waits at the breakoutDummie's position.
		Assert.Equal(GameObject.FindWithTag("breakoutDummie").transform.position, ball.transform.position);
		Host.Tap("space");
		Assert.True(Host.RunUntil(() => Arena.Score.playerScore == 60, 5)); // 50 for the water, 10 for the drop
		// The meter counts the one water ball popped.
		Assert.Equal(1, Arena.Score.waterMeter);
		Assert.True(GameObject.Find("destroy0(Clone)"));
		// Of the three balls, only the water ball beside the core stays.
		Assert.Equal(1, bat.balloonlist.Count(b => b));
		Assert.True(GameObject.Find("powerup4(Clone)")); // the roll: a multi-ball
		// The multi-ball makes two breakout balls.
		Assert.True(Host.RunUntil(() => bat.breakout_balls.Count == 2, 20));

		// After left is held for 20 frames and released, the test waits up to 10 s for gameOver.
		Host.Hold("left");
		Host.Frames(20);
		Host.Release("left");
		Assert.True(Host.RunUntil(() => bat.gameOver, 10));
		Host.Frame();
		// One ball remains, hidden, and the text reads TRY AGAIN.
		Assert.Single(bat.breakout_balls);
		Assert.False(bat.breakout_balls[0].renderer.enabled);
		Assert.Equal("TRY AGAIN", bat.guiGetReady.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BlackFadesToGoldThenSilverAndCopperBeforeItBreaks()
	{
		batSingleplay bat = Modes.Play(1, "Easy", Modes.Map((0, 0, -1), (1, 0, -2), (7, 0, -3)));
		// The ball tagged ball-black. Its metal child is named Sphere-Metal-Copper before the shot
		// and is renamed as it changes.
		GameObject black = bat.balloonlist.Single(b => b.tag == "ball-black");
		Transform metal = black.transform.Find("Sphere-Metal-Copper");
		Host.Frames(5);
		Host.Tap("space");
		// Its fade begins within 3 s of the shot, and the tag is still black at that point.
		Assert.True(Host.RunUntil(() => metal.renderer.material.color.a < 1, 3));
		Assert.Equal("ball-black", black.tag);
		Assert.True(Host.RunUntil(() => black.tag == "ball-gold", 15));
		Assert.Equal("Sphere-Metal-Gold", metal.name);
		Assert.True(Host.RunUntil(() => black.tag == "ball-silver", 3));
		Assert.StartsWith("silver", metal.renderer.material.name);
		Assert.True(Host.RunUntil(() => black.tag == "ball-copper", 3));
		// Gold, silver and copper score nothing. The final break adds 50 + 1000.
		Assert.Equal(0, Arena.Score.playerScore);
		Assert.True(Host.RunUntil(() => !black, 3));
		Assert.Equal(50 + 1000, Arena.Score.playerScore);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PowerUpsNarrowTheLauncherAndSlowTheBallNoLowerThanFour()
	{
		batSingleplay bat = Modes.Play(1, "Easy", Modes.Map((0, 0, -1), (1, 0, -2), (3, 0, -3), (4, 0, -4), (0, -1, 0)));
		breakoutBall ball = bat.breakout_balls[0].GetComponent<breakoutBall>();
		Host.Frames(5);
		Host.Seed(12); // rolls: narrower, slower, slower
		Host.Tap("space");
		Assert.True(Host.RunUntil(() => GameObject.Find("powerup3(Clone)"), 5));
		Assert.True(Host.RunUntil(() => !GameObject.Find("powerup3(Clone)"), 20));
		// Two slower rolls bring ballSpeed down to its floor of 4.
		Assert.True(Host.RunUntil(() => ball.ballSpeed == 4, 20));
		Assert.True(Host.RunUntil(() => !GameObject.Find("powerup1(Clone)"), 20));
		// The narrower roll leaves the launcher at 1.6 wide.
		Assert.Equal(1.6f, bat.transform.localScale.x, 3);
		Assert.Equal(4, ball.ballSpeed);
		// The actual velocity matches too, rounded to whole units.
		Assert.Equal(4, ball.rigidbody.velocity.magnitude, 0);
		Assert.Empty(Host.Exceptions);
	}
}

// Midnight Madness and the atmosphere.
public class MidnightTests
{
	[Fact]
	public void MidnightMadnessPlaysInTheDarkAndARoundUnlocksItsOwnNextRoundAndHighscore()
	{
		string twoWater = Modes.Map((0, 0, -1), (0, 1, -1)); // a water shot below them clears the map
		batSingleplay bat = Modes.Play(3, "Easy", Enumerable.Repeat(twoWater, 10).ToArray());
		Assert.True(bat.MidnightMadnessModus);
		// In Midnight Madness the conquest light is off, both MM lights are on, and the fog is
		// thin at 0.025.
		Assert.False(bat.conquestLight.enabled);
		Assert.True(bat.MMLight1.enabled && bat.MMLight2.enabled);
		Assert.Equal(0.025f, RenderSettings.fogDensity);
		// Plays ten maps of round one in turn. Each map waits for levelComplete, then for
		// guiGetReady to show (alpha above 0.2) with every score light on, before space moves on.
		for (int map = 1; map <= 10; map++)
		{
			Assert.Equal("Round 1 - Map " + map, bat.name_Round.text);
			Host.RunSeconds(1);
			Host.Tap("space");
			Assert.True(Host.RunUntil(() => bat.levelComplete, 5));
			Assert.True(Host.RunUntil(() => bat.guiGetReady.material.color.a > 0.2f, 30));
			Assert.All(Modes.ScoreLights(), l => Assert.True(l > 0));
			Host.Tap("space");
			Host.Frame();
		}
		Assert.False(Arena.Menu.turnMenuOff);
		// Midnight Madness keeps its own unlock string, which now opens round 2, while the Easy
		// conquest string is unchanged. The highscore goes only under the MM key.
		Assert.StartsWith("1|1|0|", PlayerPrefs.GetString("_ul_rEMM"));
		Assert.StartsWith("1|0|", PlayerPrefs.GetString("_ul_rE"));
		Assert.Equal(Arena.Score.playerScore, PlayerPrefs.GetInt("MMhighscoreEasyRound1"));
		Assert.False(PlayerPrefs.HasKey("highscoreEasyRound1"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ConquestTurnsTheAtmosphereToStandardLightsOffThickFogColourCycleSunsetAndRampAndMidnightMadnessTurnsItBack()
	{
		Stage.Fresh();
		PlayerPrefs.SetString("_ul_ms", "1|1|1|1|");
		batSingleplay bat = Arena.Build();
		AtmosphereController sky = GameObject.Find("Atmospherics").GetComponent<AtmosphereController>();
		// Distinct colours make each fog and sunset step detectable. fogDuration 1 and
		// roundDuration 10 shorten the cycle.
		sky.fogColorA = new Color(1, 0, 0, 1);
		sky.fogColorB = new Color(0, 1, 0, 1);
		sky.sunset = new Color(0, 0, 1, 1);
		sky.fogDuration = 1;
		sky.roundDuration = 10;
		Host.RunSeconds(3);
		// Before any round the fog is 0.025, and a conquest round raises it to 0.1.
		Assert.Equal(0.025f, RenderSettings.fogDensity);
		Arena.StartRound("Easy", 1);
		Assert.True(bat.conquestLight.enabled);
		Assert.False(bat.MMLight1.enabled);
		Assert.Equal(0.1f, RenderSettings.fogDensity);
		Assert.True(Host.RunUntil(() => RenderSettings.fogColor == sky.fogColorA, 2));
		// After the 10 s round: every score light is off, the main light is at sunset, intensity
		// is 10 and emission is 50.
		Host.RunSeconds(10);
		Assert.All(Modes.ScoreLights(), l => Assert.Equal(0, l));
		Assert.Equal(sky.sunset, GameObject.Find("MainLightContainer").GetComponent<Light>().color);
		Assert.Equal(10, sky.intensity);
		Assert.Equal(50, sky.particleEmitterColor.particleEmitter.maxEmission);

		// Midnight Madness next, in the same scene: its own atmosphere, the fog cycle stopped.
		Host.Tap("escape");
		Host.Frames(2);
		Arena.Click(Arena.Exit);
		Host.Frames(2);
		Host.ClickButton("Modus");
		Host.ClickButton("Easy");
		Modes.Entry(3);
		Modes.Entry(0);
		Host.ClickButton("START");
		Assert.True(bat.MidnightMadnessModus);
		Assert.Equal(0.025f, RenderSettings.fogDensity);
		// The fog colour stays put for 3 s, so the cycle has stopped.
		Color fog = RenderSettings.fogColor;
		Host.RunSeconds(3);
		Assert.Equal(fog, RenderSettings.fogColor);
		Assert.All(Modes.ScoreLights(), l => Assert.True(l > 0));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMapStartsTheAtmosphereOnceAndItsEmittersGrowWithItsIntensity()
	{
		Stage.Fresh();
		Arena.Build();
		AtmosphereController sky = GameObject.Find("Atmospherics").GetComponent<AtmosphereController>();
		sky.roundDuration = 10;
		Host.RunSeconds(1);
		Arena.StartRound("Easy", 1);
		bool emit = sky.emit;
		// Host.Frame runs in the loop's step, so the first check sees the state right after
		// StartRound. emit keeps that value over 2.4 s of frames.
		for (int k = 0; k < 2.4f / Host.FrameTime; k++, Host.Frame()) Assert.Equal(emit, sky.emit); // one toggle, every 2.5 s
		// The emitter's maximum emission climbs to 50 within 15 s.
		Assert.True(Host.RunUntil(() => sky.particleEmitterA.particleEmitter.maxEmission == 50, 15));
	}
}

// The elemental specials.
public class SpecialsTests
{
	// 28 water balls below the core, a fire spine above it holding one more water ball at its top.
	static string WaterMap()
	{
		// d is the hex-lattice distance from the core. Rings 1 to 4 hold 6 + 12 + 18 + 24 = 60
		// slots. Four of them lie on i + 2j = 0, for example (-2, 1) and (4, -2). i + 2j < 0 keeps
		// one half of the other 56, which is 28. The ranges -4 to 4 and -8 to 8 cover every slot
		// with d ≤ 4.
		var balls = (from i in Enumerable.Range(-4, 9) from j in Enumerable.Range(-8, 17)
			let d = (System.Math.Abs(i) + System.Math.Abs(j) + System.Math.Abs(i + j)) / 2
			where d >= 1 && d <= 4 && i + 2 * j < 0 select (0, i, j)).ToList();
		// Fire at (0, 1) and (0, 2), water at (0, 3): 29 water balls in all.
		balls.AddRange(new[] { (1, 0, 1), (1, 0, 2), (0, 0, 3) });
		return Modes.Map(balls.ToArray());
	}

	static batSingleplay PopTheWaterBelow(string difficulty)
	{
		Stage.Fresh();
		File.WriteAllText(Path.Combine(Stage.Data, "resources", "demo", "Demo01_01.txt"), WaterMap());
		batSingleplay bat = Arena.Build();
		Arena.StartRound(difficulty, 1);
		Host.RunSeconds(10.2f); // the first map's hints
		Host.Tap("space");
		Host.RunSeconds(3);
		// All 29 water balls counted.
		Assert.Equal(29, Arena.Score.waterMeter);
		return bat;
	}

	/// <summary>
	/// The top water ball, found by its slot position. The truth test skips destroyed entries.
	/// </summary>
	static GameObject TopWater(batSingleplay bat) { return bat.balloonlist.Single(b => b && b.transform.position == Arena.Slot(0, 3)); }

	[Fact]
	public void AFullWaterMeterAndItsKeyFloodTheWaterBallsWithTheLightShow()
	{
		batSingleplay bat = PopTheWaterBelow("Easy");
		SpecialMeter6000Controller meter = Arena.Score.waterMeterScript_;
		GameObject top = TopWater(bat);
		// On Easy, 29 balls fill the meter to 100, which lights the highlight and starts the event
		// sound and the loop.
		Assert.Equal(100, meter.value);
		Assert.True(meter.highlight.active);
		Assert.Contains("specialAvailable_event", Host.Played);
		Assert.True(Host.IsPlaying("specialAvailable_loop_v3"));
		Host.Tap("3"); // fire: its meter is empty
		Host.RunSeconds(1);
		Assert.True(top);

		Host.Tap("4");
		Light show = GameObject.Find("sceneLight").GetComponent<Light>();
		// Key 4 floods: the scene light reaches 1 within 2 s, the top ball is gone and the meter
		// is empty. Three seconds later the light is off and the loop has stopped.
		Assert.True(Host.RunUntil(() => show.intensity == 1, 2));
		Assert.False(top);
		Assert.Contains("waterSpecial", Host.Played);
		Assert.Equal(0, Arena.Score.waterMeter);
		Assert.False(meter.highlight.active);
		Host.RunSeconds(3);
		Assert.Equal(0, show.intensity);
		Assert.False(Host.IsPlaying("specialAvailable_loop_v3"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OnNormalTheSameBallsLeaveTheMeterShortAndItsKeyDoesNothing()
	{
		batSingleplay bat = PopTheWaterBelow("Normal");
		// On Normal the same 29 balls give 29 × 100 / 30 ≈ 96.667, short of full. There is no
		// highlight, and key 4 leaves the top ball in place.
		Assert.Equal(29 * 100 / 30f, Arena.Score.waterMeterScript_.value, 3);
		Assert.False(Arena.Score.waterMeterScript_.highlight.active);
		Assert.DoesNotContain("specialAvailable_event", Host.Played);
		Host.Tap("4");
		Host.RunSeconds(1);
		Assert.True(TopWater(bat));
		Assert.DoesNotContain("waterSpecial", Host.Played);
		Assert.Empty(Host.Exceptions);
	}
}
