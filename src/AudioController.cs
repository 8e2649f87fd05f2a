/*
 * Sets up and drives all of the game's audio through a lazily created singleton that survives
 * scene loads. Start adds an AudioMixer, then builds sound wrappers on three container objects,
 * each bound to a mixer bus. It keys them into the sfx and spotMusic dictionaries and creates the
 * level-music jukebox. After that, the handle* methods react to game-state changes: they stop most
 * effects, stop the jukebox, mark the context INBETWEEN and start a spot-music cue. The shared
 * gameIsPaused flag gates repeated calls, and PauseRoutine waits on it. specialsAvailable is a
 * running count that turns the special-available loop on or off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

// IMPORTANT! Until we get a more solid and clever idea for making this work,
// just make sure that this script is listed as the first to execute in the project's
// settings. "Edit>Project Settings>Script Execution Order"

class AudioController : MonoBehaviour{
	/// <summary>
	/// Static singleton reference, created on first access to Instance and cleared again in
	/// OnApplicationQuit.
	/// </summary>
	private static AudioController instance;
	/// <summary>
	/// Not assigned or read in this class.
	/// </summary>
	private LauncherController lc;
	
	public Component listenerComponent;
	public AudioMixer mixer;
	public SoundContext currentContext;
	public bool gameIsPaused;
	
	// GameObjects for FX Catagories
	private GameObject drySoundsGO;
	private GameObject ambientSoundsGO;
	private GameObject superWetSoundsGO;
	
	// SFX and Spot Music Dictionaries
	public Dictionary<string, AudioSourceWrapper> sfx;
	public Dictionary<string, AudioSourceWrapper> spotMusic;
	
	// Jukebox component
	public AudioClipCollection_PlaylistNoRepeat jukebox;
	
	// Protect Points
	private int specialsAvailable;
	
	// To keep the main thread from hitting up instances of AudioController before it is ready
	public bool audioIsReady;
	
	/// <summary>
	/// Locks the check-and-create in Instance so that two callers cannot each build a controller.
	/// </summary>
	private static readonly object padlock = new object ();
	public static AudioController Instance{
		get
		{
			lock(padlock)
			{
				// A controller created here gets its Start only later, before its first frame, so
				// sfx, spotMusic and jukebox stay null until then; audioIsReady tells callers when
				// they are usable.
				if(instance == null)
				{
					instance = new GameObject("AudioController").AddComponent<AudioController> ();
				}
				return instance;
			}
		}
	}
	
	/// <summary>
	/// Clears the static reference so that any later access to Instance creates a fresh controller
	/// instead of returning this one.
	/// </summary>
	public void OnApplicationQuit(){
		instance = null;
	}
	
	private void Start(){
		// You don't need 2 of me.
		DontDestroyOnLoad(transform.gameObject);
		
		// Global Listeners
		AudioController.Instance.listenerComponent = FindObjectOfType(typeof(AudioListener)) as Component;
		// The mixer must be added before any load* call. Each wrapper's Awake looks up an
		// AudioMixer in the scene, and Setup registers the wrapper with it, so without a mixer
		// registration would fail.
		AudioController.Instance.mixer = AudioController.Instance.gameObject.AddComponent<AudioMixer> ();
		AudioController.Instance.sfx = new Dictionary<string, AudioSourceWrapper>();
		AudioController.Instance.spotMusic = new Dictionary<string, AudioSourceWrapper>();
		 
		// GameObject Containers
		drySoundsGO = new GameObject("drySounds");
		ambientSoundsGO = new GameObject("ambientSounds");
		superWetSoundsGO = new GameObject("superWetSounds");
		
		// Keys go in with Dictionary.Add, which throws on a duplicate, so every key must be unique
		// across all of these loaders. Buses named in Setup must already exist in the mixer's
		// table.
		loadMenuSFX();
		loadBatSFX();
		loadBallSFX();
		loadScoringSFX();
		loadBoardSFX();
		loadMenuMusic();
		loadSpecialsSFX();
		
		// Set up the jukebox
		jukebox = drySoundsGO.AddComponent<AudioClipCollection_PlaylistNoRepeat>();
		// Uses the lvlMusic bus, which the mixer parents under music and then main.
		jukebox.Setup (1.0f, "lvlMusic", "Audio/music/levels");
		
		// Set before the final bus refresh. That refresh reapplies main to its own value, which
		// cascades through the mixer's parent map and updates every registered source's level.
		audioIsReady = true;
		
		//Fires the OnValueChanged method and sets all busses
		mixer.setBusLevel("main", mixer.getBusLevel("main"));
	}
	

	private void loadMenuSFX(){
		OneShot_Basic selectSND = superWetSoundsGO.AddComponent<OneShot_Basic>();
		
		selectSND.Setup(0.5f, "menu", "Audio/fx/menus/menuSelect");
		
		sfx.Add("menu_select", selectSND);
		
		Loop_Basic hoverSND = drySoundsGO.AddComponent<Loop_Basic>();
		
		// A loop count of 0 sets the clip to loop natively until Stop is called, and the loop
		// length is then ignored.
		hoverSND.Setup(0.2f, "menu", "Audio/fx/menus/menuHover", 0, 0f);
		
		sfx.Add("menu_hover", hoverSND);
		
		OneShot_Overlap loadSND = drySoundsGO.AddComponent<OneShot_Overlap>();
		
		loadSND.Setup(0.5f, "menu", "Audio/fx/menus/loadMenuSelect");
		
		sfx.Add("loadMenu_select", loadSND);
		
		OneShot_Overlap pchdSND = drySoundsGO.AddComponent<OneShot_Overlap>();

		pchdSND.Setup(0.5f, "menu", "Audio/fx/menus/loadMenuSelect_pchDown_v2");
		
		sfx.Add("loadMenuSelect_pchDown", pchdSND);
		
		OneShot_Basic backSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		backSND.Setup(1.0f, "menu", "Audio/fx/menus/loadMenuContinueBack");
		
		sfx.Add("loadMenu_startBack", backSND);
		
		OneShot_Basic unavailableSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		unavailableSND.Setup(1.0f, "menu", "Audio/fx/menus/menu_unavailable");
		
		sfx.Add("menu_unavailable", unavailableSND);
	}
	
	private void loadBatSFX(){
		OneShot_Basic fireSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		fireSND.Setup(0.6f, "bat", "Audio/fx/launcher/fireBall");
		
		sfx.Add("ball_fire", fireSND);
		
		OneShot_Basic loadBSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		loadBSND.Setup(0.4f, "bat", "Audio/fx/launcher/loadBall_v2");
		
		sfx.Add("ball_load", loadBSND);
		
		OneShot_Basic timerWarn = ambientSoundsGO.AddComponent<OneShot_Basic>();
		
		timerWarn.Setup(0.3f, "bat", "Audio/fx/launcher/autofireCountdown");
		
		sfx.Add("launcher_shotClock", timerWarn);
		
		OneShot_Basic timerFired = ambientSoundsGO.AddComponent<OneShot_Basic>();
		
		timerFired.Setup(0.5f, "bat", "Audio/fx/general/startBell");
		
		sfx.Add("launcher_autoFire", timerFired);
		
		OneShot_Basic fallSND = superWetSoundsGO.AddComponent<OneShot_Basic>();
		
		fallSND.Setup(1.0f, "bat", "Audio/fx/launcher/launcherFalls");
		
		sfx.Add("launcher_fall", fallSND);
		
		Loop_Basic alertSND = ambientSoundsGO.AddComponent<Loop_Basic>();
		
		// Plays a fixed number of times. With 2 loops and 2 seconds, the first pass plays at once,
		// the second plays 2 seconds later, and the coroutine ends 2 seconds after that.
		alertSND.Setup(0.5f, "bat", "Audio/fx/launcher/launcherFallWarning", 2, 2f);
		
		sfx.Add("launcher_fall_warning", alertSND);
	}
	
	private void loadScoringSFX(){
		OneShot_Overlap updateSND = drySoundsGO.AddComponent<OneShot_Overlap>();
		
		updateSND.Setup(0.5f, "scoring", "Audio/fx/scoring/rotator_v5");
		
		sfx.Add("score_update", updateSND);
		
		OneShot_Overlap bonusSND1 = drySoundsGO.AddComponent<OneShot_Overlap>();
		
		bonusSND1.Setup(0.1f, "scoring", "Audio/fx/scoring/bonus1");
		
		sfx.Add("bonus1", bonusSND1);
		
		OneShot_Overlap bonusSND2 = drySoundsGO.AddComponent<OneShot_Overlap>();
		
		bonusSND2.Setup(0.6f, "scoring", "Audio/fx/scoring/bonus2");
		
		sfx.Add("bonus2", bonusSND2);
		
		// OneShot_NoInterrupt has an empty Stop, so the stop-all loops in the handlers below
		// cannot cut this sound off.
		OneShot_NoInterrupt echoSND = drySoundsGO.AddComponent<OneShot_NoInterrupt>();
		
		echoSND.Setup(0.5f, "scoring", "Audio/fx/scoring/unlockingSound");
		
		sfx.Add("unlockingSound", echoSND);
	}
	
	private void loadBallSFX(){
		OneShot_Overlap popSND = ambientSoundsGO.AddComponent<OneShot_Overlap>();
		
		// Turns on random pitch. With an offset of 0.50, pitch is 1 + (r − 0.5) × 0.5 for r in [0,
		// 1], so it ranges from 0.75 to 1.25 on each play that is not blocked by an earlier play
		// still sounding.
		popSND.Setup(0.7f, "balls", "Audio/fx/balls/pop_generic_v4", true, 0.50f);
		
		sfx.Add("generic_pop", popSND);
	}
	
	private void loadBoardSFX(){
		OneShot_Basic irisOpShort = superWetSoundsGO.AddComponent<OneShot_Basic>();
		
		irisOpShort.Setup(1.0f, "board", "Audio/fx/iris/open_short");
		
		sfx.Add("iris_open_short", irisOpShort);
		
		OneShot_Basic irisClLong = superWetSoundsGO.AddComponent<OneShot_Basic>();
		
		irisClLong.Setup(1.0f, "board", "Audio/fx/iris/close_long");
		
		sfx.Add("iris_close_long", irisClLong);
		
		OneShot_Basic startupHorn = superWetSoundsGO.AddComponent<OneShot_Basic>();
		
		startupHorn.Setup(0.7f, "board", "Audio/fx/general/startHorn");
		
		sfx.Add("startup_horn", startupHorn);
		
		Loop_Basic boardBG = ambientSoundsGO.AddComponent<Loop_Basic>();
		
		boardBG.Setup(0.1f, "board", "Audio/fx/general/boardBG", 0, 0f);
		
		sfx.Add("board_bg", boardBG);
		
		OneShot_Basic pauseSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		pauseSND.Setup(0.8f, "board", "Audio/fx/launcher/autofire");
		
		sfx.Add("pause_sound", pauseSND);
		
		OneShot_Basic incomingAlertSND = drySoundsGO.AddComponent<OneShot_Basic>();

		incomingAlertSND.Setup(1.0f, "board", "Audio/fx/general/incomingAlert");
		
		sfx.Add("incoming_alert", incomingAlertSND);
	}
	
	private void loadMenuMusic(){
		Music_Basic mainMenuSND = drySoundsGO.AddComponent<Music_Basic>();
		
		// The three last numbers are sample positions. The first pass runs from trackStart to
		// loopEnd, and each later pass jumps back to loopStart, waiting (loopEnd − loopStart) /
		// clip sample rate seconds. A loop count of 0 repeats until Stop.
		mainMenuSND.Setup(1.0f, "spotMusic", "Audio/music/menus/mainMenu_x2", 0, 0, 636248, 989279);
		
		spotMusic.Add ("mainMenu_bg", mainMenuSND);

		Music_Basic loadMenuSND = drySoundsGO.AddComponent<Music_Basic>();

		loadMenuSND.Setup(0.5f, "spotMusic", "Audio/music/menus/loadingMenu", 0, 0, 2076, 604837);
		
		spotMusic.Add ("loadingMenu_bg", loadMenuSND);
		
		Loop_Basic configMenuSND = drySoundsGO.AddComponent<Loop_Basic>();
		
		// A Loop_Basic kept in spotMusic but routed to the lvlMusic bus, so its level follows the
		// music branch, not spotMusic.
		configMenuSND.Setup(1.0f, "lvlMusic", "Audio/music/menus/configMenu", 0, 0f);
		
		spotMusic.Add ("configMenu_bg", configMenuSND);

		Music_Basic gameOverSND = drySoundsGO.AddComponent<Music_Basic>();
		
		gameOverSND.Setup(1.0f, "spotMusic", "Audio/music/spot/gameOver_v2", 0, 0, 514530, 968101);
		
		spotMusic.Add ("gameOver", gameOverSND);
	
		Music_Basic lvlClearedSND = drySoundsGO.AddComponent<Music_Basic>();

		lvlClearedSND.Setup(1.0f, "spotMusic", "Audio/music/spot/mapCleared_v2", 0, 0, 282240, 564480);
		
		spotMusic.Add ("mapCleared", lvlClearedSND);

		Music_Basic roundClearedSND = drySoundsGO.AddComponent<Music_Basic>();

		roundClearedSND.Setup(1.0f, "spotMusic", "Audio/music/spot/roundCleared_v2", 0, 0, 299880, 582120);
		
		spotMusic.Add ("roundCleared", roundClearedSND);
	}
	
	private void loadSpecialsSFX(){
		OneShot_Basic earthSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		earthSND.Setup(1.0f, "specials", "Audio/fx/specials/earthSpecial");
		
		sfx.Add("earth_special", earthSND);
		
		OneShot_Basic airSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		airSND.Setup(1.0f, "specials", "Audio/fx/specials/airSpecial");
		
		sfx.Add("air_special", airSND);
		
		OneShot_Basic waterSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		waterSND.Setup(1.0f, "specials", "Audio/fx/specials/waterSpecial");
		
		sfx.Add("water_special", waterSND);
		
		OneShot_Basic fireSND = drySoundsGO.AddComponent<OneShot_Basic>();
		
		fireSND.Setup(1.0f, "specials", "Audio/fx/specials/fireSpecial");
		
		sfx.Add("fire_special", fireSND);
		
		OneShot_Basic youBrokeIt = drySoundsGO.AddComponent<OneShot_Basic>();
		
		youBrokeIt.Setup(0.7f, "specials", "Audio/fx/specials/specialAvailable_event");
		
		sfx.Add("specialAvailable_event", youBrokeIt);
		
		Loop_Basic youGotIt = drySoundsGO.AddComponent<Loop_Basic>();
		
		youGotIt.Setup(0.3f, "specials", "Audio/fx/specials/specialAvailable_loop_v3", 0, 0f);
		
		sfx.Add("specialAvailable_loop", youGotIt);
		
		OneShot_NoInterrupt echoSND = drySoundsGO.AddComponent<OneShot_NoInterrupt>();
		
		echoSND.Setup(0.5f, "specials", "Audio/fx/specials/highScore");
		
		sfx.Add("highScore", echoSND);
	}

	/// <summary>
	/// Does nothing while on the load menu. Spot-music entries are not stopped here, only sfx
	/// entries and the jukebox.
	/// </summary>
	public void handleGameOver() {
		// kill all sounds that we should, then handle the gameover's sound
		if (currentContext != SoundContext.LOADMENU) {
			// generic_pop and specialAvailable_event are skipped by key. NoInterrupt sounds also
			// survive, because their Stop is empty.
			foreach(KeyValuePair<string, AudioSourceWrapper> kvp in sfx) {
				if(kvp.Key != "generic_pop" && kvp.Key != "specialAvailable_event") {
					kvp.Value.Stop();
				}
			}
			
			jukebox.Stop();
			//awkward
			currentContext = SoundContext.INBETWEEN;
			
			spotMusic["gameOver"].Play();
		}
	}
	
	public void handleLevelOver() {
		// Runs once per transition. It is a no-op if the context is already INBETWEEN or
		// gameIsPaused is set. In this class only handlePause ever clears gameIsPaused again.
		if (currentContext != SoundContext.INBETWEEN && !gameIsPaused) {
			gameIsPaused = true;
			
			// kill all sounds that we shouldn't, then handle the levelover's sound
			foreach(KeyValuePair<string, AudioSourceWrapper> kvp in sfx) {
				// Also keeps score_update and iris_close_long, unlike handleGameOver, so score and
				// iris sounds can finish over the cue.
				if(kvp.Key != "generic_pop" && kvp.Key != "specialAvailable_event" && kvp.Key != "score_update" && kvp.Key != "iris_close_long") {
					kvp.Value.Stop();
				}
			}
			
			jukebox.Stop();
			//awkward
			currentContext = SoundContext.INBETWEEN;
			
			spotMusic["mapCleared"].Play();
		}
	}
	
	public void handleRoundOver() {
		// Guards only on gameIsPaused, not on the context.
		if (!gameIsPaused) {
			gameIsPaused = true;
			
			// kill all sounds that we shouldn't, then handle the roundover's sound
			foreach(KeyValuePair<string, AudioSourceWrapper> kvp in sfx) {
				if(kvp.Key != "generic_pop" && kvp.Key != "specialAvailable_event" && kvp.Key != "score_update" && kvp.Key != "iris_close_long") {
					kvp.Value.Stop();
				}
			}
			
			// After this, specialsAvailable is zeroed by adding its negative, for example 3 + (−3)
			// = 0. That takes the fade-out branch of handleSpecialAvailable.
			jukebox.Stop();
			//awkward
			currentContext = SoundContext.INBETWEEN;
			
			// awkward
			handleSpecialAvailable(specialsAvailable * -1);
			
			spotMusic["roundCleared"].Play();
		}
	}
	
	public void handlePause(){
		// A toggle. Pausing pauses the jukebox so it can resume, but stops the sfx outright. In
		// both directions the pause sound plays at the end.
		if(!gameIsPaused){
			gameIsPaused = true;
			
			jukebox.Pause();
			
			// kill any loops going
			foreach(KeyValuePair<string, AudioSourceWrapper> kvp in sfx) {
				if(kvp.Key != "generic_pop" && kvp.Key != "specialAvailable_event") {
					kvp.Value.Stop();
				}
			}
		}
		else{
			// Unpausing adds 0 to the count, only to restart the special-available loop if the
			// count is still positive.
			gameIsPaused = false;
			
			// awkward
			handleSpecialAvailable(0);
			
			jukebox.Resume();
		}
		
		// play the pause sound
		sfx["pause_sound"].Play();
	}
	
	/// <summary>
	/// incDec may be negative. At 1 or more, the loop plays, and a repeat call is ignored while
	/// Loop_Basic is already playing. At 0 or less, it fades out over 20 seconds, then stops and
	/// has its volume restored so a later Play is heard.
	/// </summary>
	public void handleSpecialAvailable(int incDec) {
		specialsAvailable += incDec;
		if(specialsAvailable > 0) {
			sfx["specialAvailable_loop"].Play();
		}
		else {
			mixer.Fade(FadeType.FADEOUT, sfx["specialAvailable_loop"], 20.0f);
		}
	}

	/// <summary>
	/// Runs PauseRoutine on this controller. Music_Basic calls this when its loop coroutine ends,
	/// and the returned Coroutine can be yielded on to wait for an unpause.
	/// </summary>
	public Coroutine pause_sync(){
		return StartCoroutine (PauseRoutine ());
	}

	public IEnumerator PauseRoutine(){
		
		// Polls once per fixed update until gameIsPaused is false, then waits for the end of that
		// frame before finishing.
		while (gameIsPaused) {
			yield return new WaitForFixedUpdate ();
		}
		
		
		yield return new WaitForEndOfFrame ();
		
		yield break;
	}

}
