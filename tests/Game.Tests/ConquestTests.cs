/*
 * Plays single-player Conquest rounds end to end. Each test writes a map file into the demo
 * folder, builds the arena, starts a round, then steps Host frames while holding keys, tapping
 * space or setting the mouse axis. Outcomes are read from batSingleplay's fields, Arena.Score,
 * PlayerPrefs, Host.Played and the calls made to HostingPage. Angle turns the launcher's offset
 * from Arena.Core into degrees, so the turning tests compare angles. The tests cover aiming, where
 * a shot settles, popping and dropping, scoring, the timed fall of the launcher, the shot clock
 * and the unlocks after a round.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Conquest play.
public class ConquestTests
{
	// Three linked air balls round the core and a black one that hangs on them alone.
	const string AirAndBlack = "&3#-1.9#90&3#-1.025#90.5&3#-1.025#91.5&7#-1.025#89.5@Tester@Hang@4@trackName@";

	/// <summary>
	/// A null firstMap leaves the folder's own first map in place.
	/// </summary>
	static batSingleplay Play(string difficulty, string firstMap)
	{
		Stage.Fresh();
		if (firstMap != null) File.WriteAllText(Path.Combine(Stage.Data, "resources", "demo", "Demo01_01.txt"), firstMap);
		batSingleplay bat = Arena.Build();
		Arena.StartRound(difficulty, 1);
		Host.RunSeconds(10.2f); // the first map's two hints
		return bat;
	}

	/// <summary>
	/// The key stays held after the frames, so a later Turn adds its key on top of it until
	/// Host.Release.
	/// </summary>
	static void Turn(string key, int frames)
	{
		Host.Hold(key);
		Host.Frames(frames);
	}

	/// <summary>
	/// Degrees in (-180, 180] measured from the core; a launcher straight below the core gives -90.
	/// </summary>
	static float Angle(GameObject go)
	{
		Vector3 d = go.transform.position - Arena.Core;
		return (float)(System.Math.Atan2(d.y, d.x) * 180 / System.Math.PI);
	}

	[Fact]
	public void AShotLinksThreeOfItsColourPopsThemDropsTheLooseBallAndClearsTheMap()
	{
		batSingleplay bat = Play("Easy", AirAndBlack);
		GameObject black = bat.balloonlist[3];
		float start = Angle(bat.gameObject);
		// Ten frames of left must turn the launcher more than 15 degrees.
		Turn("left", 10);
		float turned = Angle(bat.gameObject);
		Assert.True(turned < start - 15);
		Turn("left shift", 10);
		Assert.True(Angle(bat.gameObject) < turned - 30); // turbo turns twice as fast
		// Ten plain frames plus ten turbo frames go left, worth three plain spans; ten turbo
		// frames plus ten plain frames go right, also three spans, so the launcher ends back at
		// its start.
		Host.Release("left");
		Turn("right", 10);
		Host.Release("left shift");
		Turn("right", 10);
		Host.Release("right");
		Host.Frames(40);
		Assert.Equal(start, Angle(bat.gameObject), 0);
		// Mouse input of +0.5 then -0.5 for ten frames each also returns to the start.
		Host.SetAxis("MouseLeft", 0.5f);
		Host.Frames(10);
		Assert.True(Angle(bat.gameObject) > start + 20);
		Host.SetAxis("MouseLeft", -0.5f);
		Host.Frames(10);
		Host.SetAxis("MouseLeft", 0);
		Assert.Equal(start, Angle(bat.gameObject), 0);

		// The blower has loaded an air ball before the shot.
		Assert.Equal("air (Instance)", bat.balloonBlower.renderer.material.name);
		Host.Tap("space");
		Host.Frame();
		GameObject shot = bat.lastBalloon;
		Assert.Equal("ball-air", shot.tag);
		// The shot must come to rest (kinematic) within 3 s, at slot (0, -2), parented under a
		// placer.
		Assert.True(Host.RunUntil(() => shot.rigidbody.isKinematic, 3));
		Assert.Equal(Arena.Slot(0, -2), shot.transform.position);
		Assert.Equal("placer", shot.transform.parent.tag);

		// A destroyed Unity object compares false, so this waits for the black ball to be removed.
		Assert.True(Host.RunUntil(() => !black, 3));
		Assert.True(Host.RunUntil(() => bat.levelComplete, 3));
		Assert.Contains("pop_generic_v4", Host.Played);
		Host.RunSeconds(1);
		Assert.Equal(200, Arena.Score.playerScore); // 4 linked, 5 in the chain with the dropped one
		Assert.Equal("4X", Arena.Score.fullChainTextMesh.text);
		Assert.Equal(16, Arena.Score.airMeterScript_.value); // 4 of the 25 an Easy meter needs

		Assert.True(bat.guiComplete.enabled);
		// The bonus comes from the time left; with tijd at 10.5 it is (int)(89.5 * 500) = 44750.
		int bonus = (int)((100 - bat.tijd) * 500);
		Assert.Equal("BONUS : " + bonus, bat.guiBonus.text);
		Assert.Equal("new map unlocked", bat.guiAchievement1.text);
		Assert.Equal("Metal Crown", bat.guiAchievement2.text);
		// The second map's entry in the unlock string becomes 1.
		Assert.StartsWith("1|1|0|", PlayerPrefs.GetString("_ul_m"));
		// The get-ready text fading in past alpha 0.2 marks the end of the summary, by which time
		// the bonus is in the score and the high score has been saved.
		Assert.True(Host.RunUntil(() => bat.guiGetReady.material.color.a > 0.2f, 20));
		Assert.Equal("SCORE : " + (200 + bonus), bat.guiScore.text);
		Assert.Equal(200 + bonus, PlayerPrefs.GetInt("highscoreEasyRound1"));
		// Space moves on to map 2, read from the folder, with its six balls.
		Host.Tap("space");
		Host.Frame();
		Assert.Equal("Round 1 - Map 2", bat.name_Round.text);
		Assert.Equal(6, bat.balloonlist.Count);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMouseTurnIsNotCarriedIntoAKeyTurn()
	{
		batSingleplay bat = Play("Easy", AirAndBlack);
		// One frame of mouse input, then none; the key turn that follows must still fall in the
		// plain key range of 15 to 40 degrees.
		Host.SetAxis("MouseLeft", 0.1f);
		Host.Frame();
		Host.SetAxis("MouseLeft", 0);
		float before = Angle(bat.gameObject);
		Turn("right", 10);
		Assert.InRange(Angle(bat.gameObject) - before, 15, 40);
	}

	[Fact]
	public void AShotStopsAtTheBallItMeetsAndTakesTheFreeSlotBeforeIt()
	{
		// The first shot stops beside the ball at slot (0, -1), the second before it at (0, -2);
		// shots[0] still existing shows the two were not popped.
		batSingleplay bat = Play("Easy", "&3#-1.9#92@T@Top@1@trackName@");
		GameObject[] shots = new GameObject[2];
		for (int k = 0; k < 2; k++)
		{
			Host.Tap("space");
			Host.Frame();
			shots[k] = bat.lastBalloon;
			Assert.True(Host.RunUntil(() => shots[k].rigidbody.isKinematic, 3));
			Host.RunSeconds(0.5f);
		}
		Assert.True(shots[0]);
		Assert.Equal(Arena.Slot(0, -1), shots[0].transform.position);
		Assert.Equal(Arena.Slot(0, -2), shots[1].transform.position);
	}

	[Fact]
	public void ABallThatPopsIsCountedOnceThoughTheBallBetweenItAndTheCorePopsFirst()
	{
		// Two air balls in a column under the core; the shot makes three, an air ball above stays.
		batSingleplay bat = Play("Easy", "&3#-1.9#90&3#-1.9#89&3#-1.9#92@T@Column@3@trackName@");
		Host.Tap("space");
		Host.Frame();
		Host.RunSeconds(3);
		Assert.Single(bat.balloonlist);
		// Three pops score 90, and the page gets one ballsDestroyed call per ball.
		Assert.Equal(90, Arena.Score.playerScore);
		Assert.Equal(3, HostingPage.Calls.Count(c => (string)c.Value[0] == "ballsDestroyed"));
	}

	[Fact]
	public void AChainBonusIsShownOnce()
	{
		Play("Easy", "&3#-1.9#90&3#-1.9#89&3#-1.9#92@T@Column@3@trackName@");
		Host.Tap("space");
		Host.Frame();
		Host.RunSeconds(4);
		Assert.Equal(1, Host.Played.Count(p => p == "bonus1"));
		Assert.Empty(Arena.Score.chainList);
	}

	[Fact]
	public void AMapOfBlackBallsAloneLoadsWithoutHangingAndIsCleared()
	{
		batSingleplay bat = null;
		// Loading runs on a background thread joined with a 20 s limit, so a hang fails the test
		// instead of blocking it; IsBackground keeps a stuck thread from holding the process open.
		System.Threading.Thread load = new System.Threading.Thread(() => bat = Play("Easy", "&7#-1.9#90@T@Black@1@trackName@")) { IsBackground = true };
		load.Start();
		Assert.True(load.Join(20000));
		Assert.True(bat.levelComplete);
	}

	[Fact]
	public void EachMinuteTheLauncherFallsARingAndABallLeftOutsideItsOrbitEndsTheGame()
	{
		// A column from the core up to 7 units, inside the outer ring (7.5) but not the next (6.5).
		batSingleplay bat = Play("Normal", "&3#-1.9#92&4#-1.9#93&3#-1.9#94&4#-1.9#95&3#-1.9#96&4#-1.9#97&3#-1.9#98@T@Column@7@trackName@");
		// On Normal, the fall begins after the first minute, plays open_short and ends within 2 s
		// with the launcher at bats[0].
		Assert.True(Host.RunUntil(() => bat.fallingDown, 61));
		Assert.True(bat.tijd > 60);
		Assert.Contains("open_short", Host.Played);
		Assert.True(Host.RunUntil(() => !bat.fallingDown, 2));
		Assert.Equal(bat.bats[0].transform.position, bat.transform.position);

		// The ball left outside the new orbit ends the game; one frame later the game-over texts
		// are shown.
		Assert.True(Host.RunUntil(() => bat.gameOver, 2));
		Host.Frame();
		Assert.Equal("TRY AGAIN", bat.guiGetReady.text);
		Assert.True(bat.guiGameOver.enabled);
		Host.RunSeconds(10);
		// After ten seconds, a click returns to the menu, clears the balls and resets the launcher
		// to bats[4].
		Host.Click(10, 10);
		Assert.False(Arena.Menu.turnMenuOff);
		Assert.False(bat.gameOver);
		Assert.Empty(bat.balloonlist);
		Assert.Equal(bat.bats[4].transform.position, bat.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheShotClockBeepsFromThreeAndFiresAtZero()
	{
		// A null map keeps the folder's own first map; after 9.4 s no shot has been fired but
		// three countdown beeps have.
		batSingleplay bat = Play("Easy", null);
		Host.RunSeconds(9.4f);
		Assert.Null(bat.lastBalloon);
		// The shot fires within the next 0.2 s, followed by the start bell, and the
		// LauncherController stops running.
		Assert.Equal(3, Host.Played.Count(c => c == "autofireCountdown"));
		Assert.True(Host.RunUntil(() => bat.lastBalloon, 0.2f));
		Assert.Contains("fireBall", Host.Played);
		Host.RunSeconds(0.2f);
		Assert.Contains("startBell", Host.Played);
		Assert.False(bat.GetComponent<LauncherController>().isRunning);
	}

	[Fact]
	public void TheLastMapOfARoundUnlocksTheNextRoundAndAModus()
	{
		Stage.Fresh();
		// A string of 100 ones unlocks every map entry before the round starts.
		PlayerPrefs.SetString("_ul_m", string.Concat(Enumerable.Repeat("1|", 100)));
		PlayerPrefs.SetInt("highscoreEasyRound1", 1000000000);
		// Each map: two linked air balls under the core, cleared by one shot from below.
		for (int m = 1; m <= 10; m++)
			File.WriteAllText(Path.Combine(Stage.Data, "resources", "demo", "Demo01_" + m.ToString("00") + ".txt"), "&3#-1.9#90&3#-1.025#90.5@T@Pair@2@trackName@");
		batSingleplay bat = Arena.Build();
		Arena.StartRound("Easy", 1);
		Host.RunSeconds(10.2f);
		for (int m = 1; m <= 10; m++)
		{
			// Each shot waits until the blower is back at its rest height.
			Assert.True(Host.RunUntil(() => bat.balloonBlower.transform.localPosition.y == bat.baloonblowerY, 2));
			Host.Tap("space");
			Assert.True(Host.RunUntil(() => bat.guiGetReady.material.color.a > 0.1f, 20), "map " + m);
			Host.Tap("space");
			Host.Frame();
		}
		Assert.False(Arena.Menu.turnMenuOff);
		// The second entry of _ul_rE and the fourth of _ul_ms become 1, and the unlocking sound is
		// played.
		Assert.Equal("1|1|0|0|0|0|0|0|0|0|", PlayerPrefs.GetString("_ul_rE"));
		Assert.Equal("1|0|0|1|", PlayerPrefs.GetString("_ul_ms"));
		Assert.Contains("unlockingSound", Host.Played);
		Assert.Empty(Host.Exceptions);
	}
}
