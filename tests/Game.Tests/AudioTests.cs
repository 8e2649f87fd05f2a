/*
 * Drives AudioController through its mixer, its sfx and spotMusic wrappers and its jukebox. Each
 * test starts from a fresh Stage and lets Host run frames so the controller can set itself up.
 * Results are read back through Host.Played (clip names in the order they were started),
 * Host.IsPlaying and the volume of the AudioSource found under the three sound groups. An expected
 * volume is the product of a sound's own level and every bus level up its chain, so changing one
 * bus rescales every sound under it. The lifecycle handlers (level, round and game over, pause)
 * are checked for which sounds they stop, start or keep, depending on SoundContext.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The audio controller, its mixer and its kinds of sound.
public class AudioTests
{
	/// <summary>
	/// Builds a fresh stage with a main camera, takes the singleton and runs two frames before
	/// returning it, so tests see the controller after the set-up done in its first frames.
	/// </summary>
	static AudioController Audio()
	{
		Stage.Fresh();
		Stage.MainCamera();
		AudioController ac = AudioController.Instance;
		Host.Frames(2);
		return ac;
	}

	/// <summary>
	/// Searches the AudioSources under the three group objects in that order and returns the first
	/// whose clip has the given name; First throws when nothing matches, so a missing clip fails
	/// the test at this call.
	/// </summary>
	static AudioSource Source(string clip)
	{
		return new[] { "drySounds", "ambientSounds", "superWetSounds" }.SelectMany(n => GameObject.Find(n).GetComponentsInChildren<AudioSource>())
			.First(s => s.clip != null && s.clip.name == clip);
	}

	/// <summary>
	/// How many times a clip was started, counted from the Host.Played log.
	/// </summary>
	static int Count(string clip) { return Host.Played.Count(p => p == clip); }

	[Fact]
	public void BussesStartFromThePrefsAndTheJukeboxPlaysTheTracksInTurn()
	{
		Stage.Fresh();
		// The prefs are written after Stage.Fresh and before Instance is first read, so the buses
		// start from master 0.8, fx 0.6 and music 0.4.
		PlayerPrefs.SetFloat("masterVolume", 0.8f);
		PlayerPrefs.SetFloat("fxVolume", 0.6f);
		PlayerPrefs.SetFloat("musicVolume", 0.4f);
		AudioController ac = AudioController.Instance;
		Host.Frames(2);
		Assert.All(ac.sfx.Values.Concat(ac.spotMusic.Values), w => Assert.Equal(44100, w.ClipSR));
		// ball_fire: 0.6 on "bat" (0.5) under "sfx" under "main".
		Assert.Equal(0.6f * 0.5f * 0.6f * 0.8f, Source("fireBall").volume, 4);
		// Only the last factor changes: 0.6 * 0.5 * 0.6 * 0.5 = 0.09, down from 0.144 with main at
		// 0.8.
		ac.mixer.setBusLevel("main", 0.5f);
		Assert.Equal(0.6f * 0.5f * 0.6f * 0.5f, Source("fireBall").volume, 4);

		string[] played = new string[3];
		for (int i = 0; i < 3; i++)
		{
			// Context and pause flag are set again on each pass, so every PlayNext starts from
			// in-play, unpaused state whatever the previous handleLevelOver left behind.
			ac.currentContext = SoundContext.BUSTAMOVE;
			ac.gameIsPaused = false;
			ac.jukebox.PlayNext();
			played[i] = Host.Played.Last();
			// track01 carries its own level of 0.8 and the others 0.6; for track01 the expected
			// volume is 0.8 * 0.5 * 0.4 * 0.5 = 0.08.
			float meta = played[i] == "track01" ? 0.8f : 0.6f;
			Assert.Equal(meta * 0.5f * 0.4f * 0.5f, Source(played[i]).volume, 4);
			// Music_Basic keeps the track going by jumping back to its loop start.
			Host.RunSeconds(1);
			Assert.True(Host.IsPlaying(played[i]));
			// Level over during play must stop the current track.
			ac.handleLevelOver();
			Assert.False(Host.IsPlaying(played[i]));
		}
		// The picks alternate: the second differs from the first, and the third repeats the first.
		Assert.NotEqual(played[0], played[1]);
		Assert.Equal(played[0], played[2]);
		Assert.Contains("mapCleared_v2", Host.Played);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Game over only acts while the context is BUSTAMOVE: in LOADMENU it stops nothing and plays
	/// nothing.
	/// </summary>
	[Fact]
	public void GameOverAndMapOverStopAllButTheirExceptionsOnlyInPlay()
	{
		AudioController ac = Audio();
		// No prefs are set here, so the sfx bus starts at the mixer's default.
		Assert.Equal(AudioMixer.DEFAULT_SFX_VOLUME, ac.mixer.getBusLevel("sfx"));
		ac.currentContext = SoundContext.LOADMENU;
		ac.sfx["menu_hover"].Play();
		ac.handleGameOver();
		Assert.True(Host.IsPlaying("menuHover"));
		Assert.Equal(0, Count("gameOver_v2"));

		ac.currentContext = SoundContext.BUSTAMOVE;
		ac.sfx["highScore"].Play();
		// In play, game over stops the hover but leaves highScore running, switches to INBETWEEN
		// and plays its sound once.
		ac.handleGameOver();
		Assert.False(Host.IsPlaying("menuHover"));
		Assert.True(Host.IsPlaying("highScore"));
		Assert.Equal(SoundContext.INBETWEEN, ac.currentContext);
		Assert.Equal(1, Count("gameOver_v2"));
		// The context is now INBETWEEN, so level over plays no map-cleared sound.
		ac.handleLevelOver();
		Assert.Equal(0, Count("mapCleared_v2"));

		ac.handleRoundOver();
		Assert.Equal(1, Count("roundCleared_v2"));
		// A second round over adds no further play of its sound.
		ac.handleRoundOver();
		Assert.Equal(1, Count("roundCleared_v2"));
	}

	[Fact]
	public void PauseStopsTheLoopsAndPausesTheJukeboxThenResumesBoth()
	{
		AudioController ac = Audio();
		ac.jukebox.PlayNext();
		string track = Host.Played.Last();
		// A positive count starts the special-available loop; handlePause then toggles the paused
		// state on each call.
		ac.handleSpecialAvailable(1);
		ac.handlePause();
		Assert.True(ac.gameIsPaused);
		Assert.False(Host.IsPlaying(track));
		Assert.False(Host.IsPlaying("specialAvailable_loop_v3"));
		// The second call resumes the track and the loop; the autofire sound has been started by
		// this point.
		ac.handlePause();
		Assert.False(ac.gameIsPaused);
		Assert.True(Host.IsPlaying(track));
		Assert.True(Host.IsPlaying("specialAvailable_loop_v3"));
		Assert.Contains("autofire", Host.Played);
		// A count of -1 ends the loop within three seconds while the track carries on.
		ac.handleSpecialAvailable(-1);
		Host.RunSeconds(3);
		Assert.False(Host.IsPlaying("specialAvailable_loop_v3"));
		Assert.True(Host.IsPlaying(track));
	}

	[Fact]
	public void EachKindOfSoundKeepsItsRule()
	{
		AudioController ac = Audio();
		// highScore ignores Stop and is still playing afterwards.
		ac.sfx["highScore"].Play();
		ac.sfx["highScore"].Stop();
		Assert.True(Host.IsPlaying("highScore"));

		// Each of five plays picks a pitch in [0.75, 1]; at least two must differ, so the pitch is
		// chosen again on each play.
		float[] pitches = Enumerable.Range(0, 5).Select(i => { ac.sfx["generic_pop"].Play(); return ac.sfx["generic_pop"].Pitch; }).ToArray();
		Assert.Equal(5, Count("pop_generic_v4"));
		Assert.All(pitches, p => Assert.InRange(p, 0.75f, 1f));
		Assert.True(pitches.Distinct().Count() > 1);

		// Over six seconds the fall warning starts twice on its own, and the hover it plays
		// alongside keeps going.
		ac.sfx["launcher_fall_warning"].Play();
		ac.sfx["menu_hover"].Play();
		Host.RunSeconds(6);
		Assert.Equal(2, Count("launcherFallWarning"));
		Assert.True(Host.IsPlaying("menuHover"));

		Loop_Playout playout = new GameObject("playout").AddComponent<Loop_Playout>();
		playout.Setup(1, "bat", "Audio/fx/general/boardBG", 0, 0);
		CompositeSoundEffect both = new GameObject("both").AddComponent<CompositeSoundEffect>();
		both.fxArray = new AudioSourceWrapper[] { playout, ac.sfx["menu_hover"] };
		both.Play();
		Host.RunSeconds(0.5f);
		// Stopping the composite stops the hover at once, while the playout's boardBG runs on
		// briefly and has ended 0.1 s later.
		both.Stop();
		Assert.False(Host.IsPlaying("menuHover"));
		Assert.True(Host.IsPlaying("boardBG"));
		Host.RunSeconds(0.1f);
		Assert.False(Host.IsPlaying("boardBG"));

		AudioClipCollection_Basic squeaks = new GameObject("squeaks").AddComponent<AudioClipCollection_Basic>();
		squeaks.Setup(1, "bat", "Audio/fx/launcher/startSqueaks", false);
		squeaks.Play();
		squeaks.Play();
		squeaks.Stop();
		squeaks.Play();
		// Three Play calls give only two starts: the second Play, made while the first clip was
		// still on, adds nothing, and the Play after Stop takes the other clip.
		Assert.Equal(new[] { "squeak02", "squeak01" }, Host.Played.Where(p => p.StartsWith("squeak")));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FadesLowerToSilenceAndCrossFadesRaiseTheOther()
	{
		AudioController ac = Audio();
		AudioSourceWrapper hover = ac.sfx["menu_hover"], alert = ac.sfx["launcher_fall_warning"];
		hover.Play();
		// Halfway through, the hover is still audible at a volume between 0.02 and 0.15; once the
		// fade ends, the source is stopped and its volume is back at its own level of 0.2.
		ac.mixer.Fade(FadeType.FADEOUT, hover, 10);
		Host.RunSeconds(0.5f);
		Assert.True(Host.IsPlaying("menuHover"));
		Assert.InRange(hover.Volume, 0.02f, 0.15f);
		Host.RunSeconds(1.5f);
		Assert.False(Host.IsPlaying("menuHover"));
		Assert.Equal(0.2f, hover.Volume, 4);

		// The equal-power crossfade raises its first wrapper to 1 and lowers the second to 0
		// within the 1.1 s run.
		ac.mixer.Fade(FadeType.XFADE_EP, hover, alert, 1);
		Host.RunSeconds(1.1f);
		Assert.Equal(1, hover.Volume);
		Assert.Equal(0, alert.Volume);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALaterSourceTakesItsWholeBusChainThroughTheAudioSourceItsObjectCarries()
	{
		AudioController ac = Audio();
		ac.mixer.setBusLevel("main", 0.5f);
		GameObject go = new GameObject("rotate");
		AudioSource carried = go.AddComponent<AudioSource>();
		// The OneShot is set up on an object that already carries an AudioSource; it must reuse
		// that source rather than add one, and set its volume to 0.125.
		go.AddComponent<OneShot_Basic>().Setup(1, "bat", "Audio/fx/launcher/launcherRotate_v7");
		// "bat" (0.5) under "sfx" (0.5) under "main" (0.5).
		Assert.Equal(new[] { carried }, go.GetComponents<AudioSource>());
		Assert.Equal(0.5f * 0.5f * 0.5f, carried.volume, 4);
	}

	[Fact]
	public void OneClipFoldersPlayTheirClipNoRecentTrackRepeatsAndTheIntroEndsAtTheLoopEnd()
	{
		AudioController ac = Audio();
		string levels = Path.Combine(Stage.Data, "resources", "Audio", "music", "levels"), one = Path.Combine(Stage.Data, "resources", "Audio", "one");
		// Builds a folder holding a single clip, copied from track01, with a meta file beside it;
		// both collection kinds must play that clip every time, so two passes give 4 starts.
		Directory.CreateDirectory(Path.Combine(one, "meta"));
		File.Copy(Path.Combine(levels, "track01.wav"), Path.Combine(one, "solo.wav"));
		File.WriteAllText(Path.Combine(one, "meta", "solo.txt"), "1,0,441,3000");
		AudioClipCollection_Basic squeak = new GameObject("squeak").AddComponent<AudioClipCollection_Basic>();
		squeak.Setup(1, "bat", "Audio/one", false);
		AudioClipCollection_PlaylistNoRepeat box = new GameObject("box").AddComponent<AudioClipCollection_PlaylistNoRepeat>();
		box.Setup(1, "lvlMusic", "Audio/one");
		// One frame lets the two new components finish their set-up before they are played.
		Host.Frame();
		for (int i = 0; i < 2; i++) { squeak.Play(); squeak.Stop(); box.PlayNext(); box.Stop(); }
		Assert.Equal(4, Count("solo"));

		foreach (string t in new[] { "track03", "track04" })
		{
			// Copying track01 twice more leaves four tracks in the levels folder for the jukebox
			// to draw from.
			File.Copy(Path.Combine(levels, "track01.wav"), Path.Combine(levels, t + ".wav"));
			File.Copy(Path.Combine(levels, "meta", "track01.txt"), Path.Combine(levels, "meta", t + ".txt"));
		}
		ac.jukebox.AddFolders("Audio/music/levels");
		// Eight picks: the first four are all different, and the next four repeat them in the same
		// order.
		string[] played = Enumerable.Range(0, 8).Select(i => { ac.jukebox.PlayNext(); ac.jukebox.Stop(); return Host.Played.Last(); }).ToArray();
		Assert.Equal(4, played.Take(4).Distinct().Count());
		Assert.Equal(played.Take(4), played.Skip(4));

		// From sample 2000 the intro plays to its loop end (3000), then jumps back to 441, short of the clip's end (4410).
		Music_Basic intro = new GameObject("intro").AddComponent<Music_Basic>();
		intro.Setup(1, "lvlMusic", "Audio/music/levels/track02", 0, 2000, 441, 3000);
		intro.Play();
		// The intro is still playing after 0.2 s.
		Host.RunSeconds(0.2f);
		Assert.True(Host.IsPlaying("track02"));
		Assert.Empty(Host.Exceptions);
	}
}
