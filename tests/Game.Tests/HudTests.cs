/*
 * Builds each HUD piece by hand: a helper adds one controller to bare game objects and fills its
 * public fields. The tests then make the calls and field changes the game makes, and check
 * rotations, lit textures, sounds and drawn labels frame by frame. Scene must run first in every
 * test, because it replaces the static Bat and Score that the wheel, dial and status helpers wire
 * in. The first test reuses one scene for every part, so its steps depend on the ones before.
 * Host.FrameTime is static host state that several tests change, and Dispose restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The game HUD around a launcher and a score that only hold data (prefabs, their scripts never
// run); the test makes the calls the launcher's script makes.
public class HudTests : IDisposable
{
	/// <summary>
	/// Shared by the helpers below and rebuilt by Scene. A helper called before Scene would wire in
	/// the previous test's objects.
	/// </summary>
	static batSingleplay Bat;
	static score Score;

	// Stands in for the launcher the irises hand their fall callbacks to.
	class FallingBat : MonoBehaviour
	{
		/// <summary>
		/// Each callback appends its name, so one string shows both the order and the count of the
		/// iris's calls.
		/// </summary>
		public string calls = "";
		void fallDown() { calls += "fallDown "; }
		void fallDownBat() { calls += "fallDownBat "; }
	}

	/// <summary>
	/// xUnit calls this after each test. Without the reset, a test's 0.1 s frames would carry into
	/// the next test's timing.
	/// </summary>
	public void Dispose() { Host.FrameTime = 1f / 60; }

	static void Scene()
	{
		Stage.Fresh();
		Stage.MainCamera();
		Bat = Host.Prefab("launcher data").AddComponent<batSingleplay>();
		// Starts as an empty list. The status line then falls back to lvl2load unless a test adds
		// a map.
		Bat.mapList = new List<string>();
		Bat.diff_multiplyer = 1;
		Score = Host.Prefab("score data").AddComponent<score>();
	}

	static GameObject Part(string name, Transform parent, string material = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		// Only parts given a material get a Renderer. Lit, the glyph checks and the meter colour
		// checks read that material's name or colour.
		if (material != null) go.AddComponent<Renderer>().material = new Material { name = material };
		return go;
	}

	static bool Turned(GameObject go, Vector3 axis, float degrees)
	{
		// Passes when the local rotation is within 1 degree of the given turn about the axis.
		// Quaternion.Angle measures the shortest turn between two rotations, so 216 and -144
		// degrees about the same axis both match.
		return Quaternion.Angle(go.transform.localRotation, Quaternion.AngleAxis(degrees, axis)) < 1;
	}

	static ScoreWheelController Wheels()
	{
		ScoreWheelController wc = Part("scoreCounter", null).AddComponent<ScoreWheelController>();
		// Nine wheels, and wheel 0 holds the lowest digit: 4507 reads 7, 0, 5, 4 from wheel 0
		// upward.
		for (int i = 0; i < 9; i++) wc.wheels.Add(Part("wheel", wc.transform));
		wc.ourScore = Score;
		wc.batScript = Bat;
		return wc;
	}

	static LauncherController Launcher()
	{
		LauncherController lc = Part("new launcher", null).AddComponent<LauncherController>();
		lc.launcherHub = Part("hub", lc.transform);
		lc.gemOff = Stage.Texture("gemOff", 8, 8);
		lc.gemOn = Stage.Texture("gemOn", 8, 8);
		// One gem per list, because Lit only reads index 0.
		lc.gemA = new List<GameObject> { Part("gem", lc.transform, "gem") };
		lc.gemB = new List<GameObject> { Part("gem", lc.transform, "gem") };
		lc.gemC = new List<GameObject> { Part("gem", lc.transform, "gem") };
		return lc;
	}

	// The shot clock from 'from' down to 'to' seconds, Blink called each frame with the rounded
	// seconds as the launcher's script does; each frame gives the gems lit: "A", "B", "C" or "-".
	static string Countdown(LauncherController lc, float from, float to)
	{
		string seen = "";
		// Steps t down by the frame time. At 0.1 s per frame, 3.35 down to 0 gives 34 frames:
		// 3.35, 3.25 … 0.05.
		for (float t = from; t > to; t -= Host.FrameTime)
		{
			lc.Blink(Mathf.RoundToInt(t));
			Host.Frame();
			seen += " " + Lit(lc.gemA, "A") + Lit(lc.gemB, "B") + Lit(lc.gemC, "C");
		}
		return seen.Trim();
	}

	static string Lit(List<GameObject> gems, string name)
	{
		// A gem counts as lit only by the name of its main texture.
		return gems[0].renderer.material.mainTexture.name == "gemOn" ? name : "-";
	}

	static IrisController Iris(GameObject bat)
	{
		GameObject prefab = Host.Prefab("iris");
		IrisController iris = prefab.AddComponent<IrisController>();
		// Blades 0 to 2 are the turning iris parts and index 3 is the frame. The tests drive the
		// instantiated copy returned below, not the prefab the parts were added to.
		for (int i = 0; i < 3; i++) iris.blades.Add(Part("iris", prefab.transform, "blade").transform);
		iris.blades.Add(Part("frame", prefab.transform, "frame").transform);
		iris.ourBat = bat;
		return (IrisController)UnityEngine.Object.Instantiate(iris);
	}

	static GlyphController Glyphs(int count)
	{
		GlyphController gc = Part("GlyphContainer", null).AddComponent<GlyphController>();
		Transform tier = Part("tier_1", gc.transform).transform;
		// Every glyph starts on material glyphA. A faded glyph is later checked to be back on an
		// instance of it.
		for (int i = 0; i < count; i++) Part("glyph", tier, "glyphA");
		gc.glyphTextures = new List<Texture> { Stage.Texture("g0", 8, 8), Stage.Texture("g1", 8, 8) };
		gc.glyphMatA = new Material { name = "glyphA" };
		gc.glyphMatB = new Material { name = "glyphB" };
		return gc;
	}

	static Glyph Glyph(GlyphController gc, int index) { return gc.glyphs[index].GetComponent<Glyph>(); }

	static TimerAnimator Dials()
	{
		TimerAnimator dials = Part("dials", null).AddComponent<TimerAnimator>();
		// Five dials, each checked as a turn about the forward axis.
		dials.level1 = Part("dial", null); dials.level2 = Part("dial", null); dials.level3 = Part("dial", null);
		dials.level4 = Part("dial", null); dials.level5 = Part("dial", null);
		dials.batScript = Bat;
		return dials;
	}

	static SpecialMeterController Meter()
	{
		SpecialMeterController meter = Part("meter", null).AddComponent<SpecialMeterController>();
		// The filling's x scale follows specialMeterValue. The particle animator's second colour
		// follows specialMeterColor.
		meter.specialMeterFilling = Part("filling", meter.transform, "fill");
		meter.specialMeterParticle = Part("particles", meter.transform);
		meter.specialMeterParticle.AddComponent<ParticleAnimator>();
		return meter;
	}

	static ballsinPlay Status()
	{
		ballsinPlay status = Part("status", null).AddComponent<ballsinPlay>();
		// The status line is written into this GUIText. batscript supplies the map name and the
		// ball count.
		status.gameObject.AddComponent<GUIText>();
		status.batscript = Bat;
		return status;
	}

	static bool Shown(string label) { return Host.FindDrawn("Label", label) != null; }

	[Fact]
	public void TheHudFollowsTheScoreTheShotClockAndTheLaunchersRing()
	{
		Scene();
		// With 0.1 s frames, the step counts of RunSeconds and Countdown are easy to trace.
		Host.FrameTime = 0.1f;
		ScoreWheelController wc = Wheels();
		LauncherController lc = Launcher();
		TimerAnimator dials = Dials();
		dials.isRunning = true;
		FallingBat bat = Part("launcher", null).AddComponent<FallingBat>();
		IrisController iris = Iris(bat.gameObject);
		GlyphController gc = Glyphs(4);
		ballsinPlay status = Status();
		status.strBuild = "0.8";
		// One map and one ball, so the status line later reads "Demo01_03 - 1 balls in play".
		Bat.mapList.Add("Demo01_03");
		Bat.balloonlist.Add(Part("ball", null));
		new GameObject("achievements").AddComponent<AchievementController>();
		SpecialMeterController meter = Meter();
		meter.specialMeterColor = new Color(0.5f, 0.25f, 0, 1);
		// Two seconds in, both achievement labels are drawn. By the status checks near the end,
		// both are gone.
		Host.RunSeconds(2.1f);
		Assert.True(Shown("Round Unlocked!") && Shown("High Score Obtained!"));

		// Score wheels: the first change rolls them; a second one waits for the nine callbacks.
		Assert.DoesNotContain("rotator_v5", Host.Played);
		// The roll and its sound start in the same frame as the change.
		Score.playerScore = 120;
		Host.Frame();
		Assert.Contains("rotator_v5", Host.Played);
		Score.playerScore = 4507;
		Host.RunSeconds(1);
		// After 1 s the wheels still target 120, because the 4507 set mid-roll is not taken up
		// yet. Wheel 1 is halfway to the 72 degrees of digit 2.
		Assert.Equal(120, wc.newScore);
		Assert.True(Turned(wc.wheels[1], Vector3.right, 36));
		Host.RunSeconds(1.1f);
		Assert.Equal(4507, wc.newScore);
		Host.RunSeconds(1);
		Assert.True(Turned(wc.wheels[1], Vector3.right, 72 + 144)); // 2 to 0 rolls on past 9
		Host.RunSeconds(1.1f);
		int[] digits = { 7, 0, 5, 4, 0, 0, 0, 0, 0 };
		// Once settled, each wheel sits at its digit times 36 degrees; for example, wheel 2 sits
		// at 5 × 36 = 180.
		for (int i = 0; i < 9; i++) Assert.True(Turned(wc.wheels[i], Vector3.right, digits[i] * 36));
		Assert.True(Turned(lc.launcherHub, Vector3.right, 180));

		// Shot clock: a shot at 2 s resets it; the next countdown flickers once, beeps each second.
		Countdown(lc, 3.49f, 1.5f);
		lc.ResetShotClock();
		lc.secondsToGo = 10;
		Host.Frames(3);
		Assert.Equal("---", Lit(lc.gemA, "A") + Lit(lc.gemB, "B") + Lit(lc.gemC, "C"));
		// Cleared so that the beep count below covers only this countdown.
		Host.Played.Clear();
		// Rounded seconds per frame decide the pattern. Second 3 covers 3.35 to 2.55 (nine frames,
		// A flickering). Second 2 covers 2.45 to 1.55 (ten frames, AB and A alternating). Second 1
		// covers 1.45 to 0.55 (ten frames, ABC and AB). Second 0 covers the last five frames, all
		// off.
		Assert.Equal("--- A-- --- A-- --- A-- --- A-- --- AB- A-- AB- A-- AB- A-- AB- A-- AB- A-- "
			+ "ABC AB- ABC AB- ABC AB- ABC AB- ABC AB- --- --- --- --- ---", Countdown(lc, 3.35f, 0));
		// Three beeps over the 34 frames, not one per frame.
		Assert.Equal(3, Host.Played.Count(p => p == "autofireCountdown"));
		Assert.Contains("startBell", Host.Played);

		// Dials follow the clock.
		Bat.tijd = 12.5f;
		// The dials read tijd and timeShoot from Bat in the next frame. The angles below are the
		// ones expected for 12.5 and 4.
		Bat.timeShoot = 4;
		Host.Frame();
		Assert.True(Turned(dials.level2, Vector3.forward, -189));
		Assert.True(Turned(dials.level3, Vector3.forward, 150));
		Assert.True(Turned(dials.level4, Vector3.forward, -72));
		Assert.True(Turned(dials.level5, Vector3.forward, 144));

		// An iris opens 22.5 degrees a blade and drops the launcher; closing turns 86.39 lower.
		iris.getReadyIris();
		iris.openIris();
		Host.Frame();
		// fallDown reaches the launcher within the first frame, and fallDownBat follows within 0.6
		// s.
		Assert.Equal("fallDown ", bat.calls);
		Host.RunSeconds(0.6f);
		Assert.Equal("fallDown fallDownBat ", bat.calls);
		Assert.Contains("open_short", Host.Played);
		// Blade i ends at 22.5 × i degrees: 0, 22.5 and 45. The frame is not checked here.
		for (int i = 0; i < 3; i++) Assert.True(Turned(iris.blades[i].gameObject, Vector3.forward, 22.5f * i));
		iris.closeIris(1);
		Host.RunSeconds(1.1f);
		// closeIris(1) brings each blade to 22.5 × i − 86.39; for example, blade 2 ends at −41.39.
		for (int i = 0; i < 3; i++) Assert.True(Turned(iris.blades[i].gameObject, Vector3.forward, 22.5f * i - 86.39f));
		Assert.Contains("close_long", Host.Played);

		// The glyph ring lights the glyph at the launcher's angle; turning on fades the one before.
		gc.TargetByTierAtDegree(1, 100);
		Host.RunSeconds(1.1f);
		Assert.True(Glyph(gc, 2).state);
		// Alpha is compared to two decimal places.
		Assert.Equal(1, Glyph(gc, 2).alpha, 2);
		gc.TargetByTierAtDegree(1, 280);
		Host.RunSeconds(1.3f);
		Assert.True(Glyph(gc, 3).state);
		Assert.False(Glyph(gc, 2).state);
		// The glyph that was turned off is back on an instance of glyphA.
		Assert.Equal("glyphA (Instance)", gc.glyphs[2].renderer.material.name);

		// Status line, achievements and meters.
		Assert.Equal("Demo01_03 - 1 balls in play  - Current build: 0.8", status.guiText.text);
		Assert.False(Shown("Round Unlocked!") || Shown("High Score Obtained!"));
		meter.specialMeterValue = 0.5f;
		Host.RunSeconds(1.1f);
		// Half full gives half the filling's x scale. The 0.5 red below comes from
		// specialMeterColor.
		Assert.Equal(0.5f, meter.specialMeterFilling.transform.localScale.x, 3);
		Assert.Equal(0.5f, meter.specialMeterParticle.GetComponent<ParticleAnimator>().colorAnimation[1].r, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TurningTheLauncherBackLightsTheEarlierGlyphAndFadesTheLaterOne()
	{
		Scene();
		Host.FrameTime = 0.1f;
		GlyphController gc = Glyphs(4);
		// One frame runs before the first target.
		Host.Frame();
		gc.TargetByTierAtDegree(1, 280);
		Host.RunSeconds(1.1f);
		Assert.True(Glyph(gc, 3).state);

		gc.TargetByTierAtDegree(1, 100);
		Host.RunSeconds(1.3f);
		Assert.True(Glyph(gc, 1).state);
		Assert.False(Glyph(gc, 3).state);
		Assert.Equal("glyphA (Instance)", gc.glyphs[3].renderer.material.name);

		// 95 is still glyph 1's angle when coming from 100, so no glyph changes.
		gc.TargetByTierAtDegree(1, 95); // still glyph 1: it stays lit
		Host.RunSeconds(1.3f);
		Assert.True(Glyph(gc, 1).state);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AShotClockBlinkedFromAboveThreeStillTicksItsLastSeconds()
	{
		Scene();
		LauncherController lc = Launcher();
		Host.Frame();
		// Blink with 5, above the three seconds the countdown lights. The countdown after it must
		// still give three beeps.
		lc.Blink(5);
		Host.Frame();
		Countdown(lc, 3.35f, 0);
		Assert.Equal(3, Host.Played.Count(p => p == "autofireCountdown"));
	}

	[Fact]
	public void AnElementMeterFillsInItsBaseColour()
	{
		Scene();
		SpecialMeter6000Controller m = Part("meter", null).AddComponent<SpecialMeter6000Controller>();
		m.gameObject.AddComponent<Animation>();
		m.filling = Part("filling", m.transform, "fill").transform;
		m.sparkles = Part("sparkles", m.transform).AddComponent<ParticleEmitter>();
		m.highlight = Part("highlight", m.transform);
		m.highlight_accent = Part("accent", m.transform, "accent");
		m.highlight_sphere = Part("sphere", m.transform);
		m.arrowEffect = Part("arrow", Part("arrows", m.transform).transform);
		m.baseColor = new Color(0.2f, 0.4f, 0.8f, 1);
		Host.Frame();
		// After one frame the filling carries baseColor exactly. Three frames after value reaches
		// 100, its blue is still 0.8.
		Assert.Equal(m.baseColor, m.filling.renderer.material.color);
		m.value = 100;
		Host.Frames(3);
		Assert.Equal(0.8f, m.filling.renderer.material.color.b);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnIrisDropsTheLauncherOnlyOnceAndTurnsOnlyItsIrisBlades()
	{
		Scene();
		FallingBat bat = Part("launcher", null).AddComponent<FallingBat>();
		IrisController iris = Iris(bat.gameObject);
		// The copy's blades start hidden.
		Assert.False(iris.blades[0].gameObject.active);
		Host.Frame();
		// closeIris before getReadyIris plays no close_long.
		iris.closeIris(0);
		Host.Frame();
		Assert.DoesNotContain("close_long", Host.Played);

		iris.getReadyIris();
		// openIris is repeated for ten frames. The launcher must still get each callback once, and
		// open_short must play once.
		for (int i = 0; i < 10; i++)
		{
			iris.openIris(); // called each frame of its minute
			Host.Frame();
		}
		Host.RunSeconds(0.5f);
		Assert.Equal("fallDown fallDownBat ", bat.calls);
		Assert.Single(Host.Played, "open_short");
		// The frame (index 3) is shown but never turned.
		Assert.True(iris.blades[3].gameObject.active);
		Assert.True(Turned(iris.blades[3].gameObject, Vector3.forward, 0));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheStatusLineNamesTheLoadedMapWhenNoMapListIsSet()
	{
		Scene();
		ballsinPlay status = Status();
		// With mapList empty the line names lvl2load, and the unset strBuild leaves nothing after
		// "Current build: ".
		Bat.lvl2load = "versus01";
		Host.Frame();
		Assert.Equal("versus01 - 0 balls in play  - Current build: ", status.guiText.text);
	}

	[Fact]
	public void InInfinityModeTheDialsCountTheSpawnTimerAndStandStillWhenStopped()
	{
		Scene();
		Host.FrameTime = 0.1f;
		TimerAnimator dials = Dials();
		Bat.infinityModus = true;
		Bat.infinityTimer = 10;
		Bat.tijd = 12.5f;
		Host.Frame();
		// Before isRunning is set, one frame leaves level4 at zero.
		Assert.True(Turned(dials.level4, Vector3.forward, 0));

		dials.isRunning = true;
		// Five running 0.1 s frames. The expected angles are for infinityTimer 10 and tijd 12.5.
		Host.Frames(5);
		Assert.True(Turned(dials.level2, Vector3.forward, -75));
		Assert.True(Turned(dials.level3, Vector3.forward, -18));
		Assert.True(Turned(dials.level4, Vector3.forward, -288));
		Assert.True(Turned(dials.level1, Vector3.forward, -3));
	}

	[Fact]
	public void AnAlmostFullMeterSwellsAndAnEffectShowsItsSecondPartAtFullEnergy()
	{
		Scene();
		SpecialMeterController meter = Meter();
		SpecialEffectController effect = Part("effect", null).AddComponent<SpecialEffectController>();
		effect.primary = Part("primary", effect.transform);
		effect.primary.AddComponent<ParticleEmitter>();
		effect.secondary = Part("secondary", effect.transform);
		Host.Frame();
		// At 0.95 the filling swells to 0.995 scale. maxEnergy follows currentEnergy, and the
		// secondary shows at 2 but not at 1.5.
		meter.specialMeterValue = 0.95f;
		effect.currentEnergy = 1.5f;
		Host.RunSeconds(1.1f);
		Assert.Equal(0.995f, meter.specialMeterFilling.transform.localScale.x, 3);
		Assert.Equal(1.5f, effect.primary.particleEmitter.maxEnergy);
		Assert.False(effect.secondary.active);

		effect.currentEnergy = 2;
		Host.Frame();
		Assert.True(effect.secondary.active);
		Assert.Empty(Host.Exceptions);
	}
}
