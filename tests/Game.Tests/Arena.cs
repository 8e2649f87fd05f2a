/*
 * Builds a test scene by hand and keeps its key objects in static fields, then drives the game's
 * menus through the host's frames and clicks. Build creates the objects in an order the code
 * needs: Bat is assigned before Hud, Prefabs, the irises and the menu read it, and Prefabs fills
 * Balls before the ball shooter takes that array. All static fields stay null until Build runs.
 * Click, ClickEntry and StartRound only send input, and Click also needs an enabled camera tagged
 * MainCamera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

// The scene "singlePlay 1": the load menu, the launcher on its rings round the core, the placer slots
// on the maps' hex lattice, the score counter and its meters, irises, HUD texts, the pause buttons and
// what the other modes look up (breakout ball and power-ups, ballshooter, atmosphere, specials).
static class Arena
{
	/// <summary>
	/// Every ring, lattice slot, the core object and the score counter are placed relative to this
	/// point.
	/// </summary>
	public static readonly Vector3 Core = new Vector3(-1.9f, 91, 2);
	/// <summary>
	/// Index k ties together the ball prefab named k, its tag "ball-" + Kinds[k], its material
	/// name, dummieMaterials[k] and destroyFabs[k], so these eight arrays must stay in the same
	/// order.
	/// </summary>
	public static readonly string[] Kinds = { "water", "fire", "gold", "air", "earth", "silver", "copper", "black" };
	public static batSingleplay Bat;
	public static loadMenu Menu;
	public static score Score;
	public static configMenu Inputs;
	public static GameObject[] Balls;
	public static GameObject Resume, Exit, Settings;

	/// <summary>
	/// The tag is set when the object is made, and the world position is set before any parenting.
	/// </summary>
	static GameObject Obj(string name, Vector3 at, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = at;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The child sits at its parent's position, or at the origin when there is no parent, and stays
	/// untagged.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null) { return Obj(name, parent == null ? Vector3.zero : parent.transform.position, parent); }

	static T Add<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

	/// <summary>
	/// The material goes in through the setter, so the first read of r.material makes a copy named,
	/// for example, "water (Instance)".
	/// </summary>
	static Renderer Look(GameObject go, string material)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.material = new Material { name = material };
		return r;
	}

	static SphereCollider Body(GameObject go, float radius, bool trigger)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static GameObject Prefab(string name, string tag)
	{
		GameObject go = Host.Prefab(name);
		go.tag = tag;
		return go;
	}

	static Texture2D Tex(string name) { return Stage.Texture(name, 64, 64); }

	/// <summary>
	/// Names run from name0 to name(count-1), so Texes("modus", 4) gives modus0 to modus3.
	/// </summary>
	static Texture2D[] Texes(string name, int count) { return Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray(); }

	// A lattice point of the maps: core + i*(0.875,0.5) + j*(0,1).
	public static Vector3 Slot(int i, int j) { return Core + new Vector3(0.875f * i, 0.5f * i + j, 0); }

	/// <summary>
	/// The point lies radius units below the core on y, so Ring(7.5f) is (-1.9, 83.5, 2).
	/// </summary>
	static Vector3 Ring(float radius) { return Core - new Vector3(0, radius, 0); }

	public static batSingleplay Build()
	{
		Camera cam = Stage.MainCamera();
		Inputs = Obj("inputs", Vector3.zero, null, "inputs").AddComponent<configMenu>();

		GameObject core = Obj("core", Core, null, "centerGlobe");
		Body(core, 0.5f, false);
		core.AddComponent<Rigidbody>().isKinematic = true;
		CoreAnimator spin = core.AddComponent<CoreAnimator>();
		spin.xRing = Obj("xRing", core); spin.yRing = Obj("yRing", core); spin.zRing = Obj("zRing", core); spin.coreSphere = Obj("coreSphere", core);

		GameObject placers = Obj("placers", Core);
		// A slot is kept when it is not the core and lies closer than 7.3. Slot(0, 7) at distance
		// 7 is kept and Slot(0, 8) is not. Slot(8, -4) lands at (7, 0) from the core and is kept.
		// With i = ±9, x alone is 7.875, so that column adds nothing.
		for (int i = -9; i <= 9; i++)
			for (int j = -12; j <= 12; j++)
			{
				Vector3 p = Slot(i, j);
				if ((i != 0 || j != 0) && Vector3.Distance(p, Core) < 7.3f) Body(Obj("placer", p, placers, "placer"), 0.5f, true);
			}

		// The launcher starts on the outer ring (bats[4]) and falls to rings 1 nearer each minute.
		GameObject launcher = Obj("new launcher", Ring(7.5f), null, "launcher");
		Body(launcher, 0.5f, true);
		Bat = launcher.AddComponent<batSingleplay>();
		LauncherController lc = launcher.AddComponent<LauncherController>();
		lc.launcherHub = Obj("hub", launcher);
		// The gem lists start empty rather than null.
		lc.gemA = new List<GameObject>(); lc.gemB = new List<GameObject>(); lc.gemC = new List<GameObject>();
		lc.gemOff = Tex("gemOff"); lc.gemOn = Tex("gemOn");
		Bat.centerPoint = core;
		Bat.placers = placers;
		Bat.coreScript = spin;
		Bat.inputManager = Inputs;
		// Inspector values: the menu opens on Conquest, and the clock divides by diff_multiplyer
		// before a difficulty is chosen.
		Bat.conquestModus = true;
		Bat.diff_multiplyer = 2;
		Bat.mapList = new List<string>();
		Bat.myTree = new List<GameObject>();
		// One flag per entry of Kinds.
		Bat.colorsLeft = new bool[8];
		Bat.baloonblowerY = 1;
		Bat.dummieMaterials = Kinds.Select(k => new Material { name = k }).ToArray();
		Bat.balloonBlower = Obj("balloonBlower", launcher);
		Bat.balloonBlower.transform.localPosition = new Vector3(0, 1, 0.1f);
		Look(Bat.balloonBlower, "water");
		Bat.miniSphere = Obj("miniSphere", launcher);
		Look(Bat.miniSphere, "water");
		Bat.aimer = Add<LineRenderer>("aimer", launcher);
		Bat.steamLeft = Add<ParticleEmitter>("steamLeft", launcher);
		Bat.steamRight = Add<ParticleEmitter>("steamRight", launcher);
		Bat.breakoutCol = Obj("breakoutCol", launcher);
		Body(Bat.breakoutCol, 0.5f, false);
		Look(Bat.breakoutCol, "breakout");
		Obj("breakoutDummie", launcher.transform.position, launcher, "breakoutDummie");
		Bat.bats = new GameObject[5];
		// Bats 0 to 3 sit on rings of radius 6.5, 5.5, 4.5 and 3.5, and bat 4 sits at 7.5, where
		// the launcher starts.
		for (int b = 0; b < 5; b++) Bat.bats[b] = Obj("bat" + b, Ring(b < 4 ? 6.5f - b : 7.5f));
		Bat.conquestLight = Add<Light>("conquestLight");
		Bat.MMLight1 = Add<Light>("MMLight1");
		Bat.MMLight2 = Add<Light>("MMLight2");
		Bat.fadeToGray = cam.gameObject.AddComponent<GrayscaleEffect>();
		Bat.achievementIconsArray = Texes("achievement", 9);
		Hud();
		Prefabs();

		// Six irises, each with a single blade whose material is named "blade".
		Bat.irisControllers = new IrisController[6];
		for (int k = 0; k < 6; k++)
		{
			IrisController iris = Add<IrisController>("iris" + k);
			iris.ourBat = launcher;
			GameObject blade = Obj("iris", iris.gameObject);
			Look(blade, "blade");
			iris.blades.Add(blade.transform);
			Bat.irisControllers[k] = iris;
		}

		Score = Obj("scoreCounter", Core, null, "scoreCounter").AddComponent<score>();
		Score.batScript = Bat;
		// The chain text comes from a host prefab with a TextMesh added here, not from Obj.
		Score.fullChainTextMesh = Host.Prefab("chainText").AddComponent<TextMesh>();
		Look(Score.fullChainTextMesh.gameObject, "chainText");
		Score.scoreMesh = Add<TextMesh>("scoreMesh");
		Look(Score.scoreMesh.gameObject, "scoreText");
		Score.scoreFlyTo = Obj("scoreFlyTo").transform;
		// Only four of the eight kinds get a meter.
		Score.earthMeterScript_ = Meter("earth");
		Score.airMeterScript_ = Meter("air");
		Score.fireMeterScript_ = Meter("fire");
		Score.waterMeterScript_ = Meter("water");

		Add<GlyphController>("GlyphContainer");
		Atmosphere();
		Specials();
		// The shooter starts at Slot(0, 7), seven units above the core. It takes Balls, which
		// Prefabs filled earlier in Build.
		ballshooter shooter = Add<ballshooter>("ballshooter");
		shooter.transform.position = Slot(0, 7);
		shooter.balloonsArray = Balls;
		shooter.batScript = Bat;
		Obj("powerUpTarget", Ring(7.5f), null, "powerUpTarget");

		// The menu comes last because LoadMenu hands it Bat.
		Menu = Add<loadMenu>("loadMenu");
		LoadMenu(Menu);
		Bat.ourMenu = Menu;
		return Bat;
	}

	static void Hud()
	{
		// Called from Build after Bat is assigned, since every line here writes to Bat's fields.
		Bat.guiScore = Add<GUIText>("guiScore");
		Bat.guiBonus = Add<GUIText>("guiBonus");
		Bat.guiComplete = Add<GUIText>("guiComplete");
		Bat.guiGameOver = Add<GUIText>("guiGameOver");
		Bat.guiGetReady = Add<GUIText>("guiGetReady");
		Bat.guiAchievement1 = Add<GUIText>("guiAchievement1");
		Bat.guiAchievement2 = Add<GUIText>("guiAchievement2");
		Bat.guitextureAchievement = Add<GUITexture>("guitextureAchievement");
		Bat.guiAchievementIcon1 = Add<GUITexture>("guiAchievementIcon1");
		Bat.guiAchievementIcon2 = Add<GUITexture>("guiAchievementIcon2");
		Bat.moveTexure = Add<GUITexture>("moveTexure");
		Bat.moveText = Add<GUIText>("moveText");
		Bat.timer = Add<GUIText>("timer");
		Bat.name_Round = Add<GUIText>("name_Round");
		Bat.name_Map = Add<GUIText>("name_Map");
		Bat.name_Diff = Add<GUIText>("name_Diff");
		// The pause menu's texts take clicks: each has a collider in front of the camera (at 0,0,-10).
		Settings = PauseButton("gui_settings", -1.5f, out Bat.guiSettings);
		Resume = PauseButton("gui_resume", 0, out Bat.guiResume);
		Exit = PauseButton("gui_exit", 1.5f, out Bat.guiExit);
	}

	static GameObject PauseButton(string name, float x, out GUIText text)
	{
		// z = -5 puts the collider between the camera and the scene. Each button also gets a
		// GUI_onMouse wired to Bat and a ShownText that ties its collider to its text.
		GameObject go = Obj(name, new Vector3(x, 0, -5));
		text = go.AddComponent<GUIText>();
		Body(go, 0.5f, false);
		go.AddComponent<GUI_onMouse>().batScript = Bat;
		go.AddComponent<ShownText>();
		return go;
	}

	// The engine sends mouse events to a GUI text only while it shows; its stand-in collider follows it.
	class ShownText : MonoBehaviour
	{
		/// <summary>
		/// The collider mirrors the text's enabled flag, so a hidden button cannot be clicked.
		/// </summary>
		void LateUpdate() { collider.enabled = guiText.enabled; }
	}

	// Clicks at the screen point where the camera (at 0,0,-10, looking along z) sees the object.
	public static void Click(GameObject go)
	{
		// This inverts ScreenPointToRay for a 60° field of view (tan 30°) with no camera rotation,
		// and it needs d.z > 0. For example, a button at (1.5, 0, -5) on an 800×600 screen gives d
		// = (1.5, 0, 5), x ≈ (0.3 / 0.770 + 1) × 400 ≈ 556 and y = 300, so the click lands at
		// (556, 600 - 300).
		Vector3 d = go.transform.position - Camera.main.transform.position;
		float tan = (float)System.Math.Tan(System.Math.PI / 6), aspect = (float)Screen.width / Screen.height;
		float x = (d.x / d.z / (tan * aspect) + 1) * Screen.width / 2, y = (d.y / d.z / tan + 1) * Screen.height / 2;
		Host.Click(x, Screen.height - y);
	}

	static void Prefabs()
	{
		Balls = new GameObject[8];
		Bat.destroyFabs = new GameObject[8];
		for (int k = 0; k < 8; k++)
		{
			GameObject ball = Prefab(k.ToString(), "ball-" + Kinds[k]);
			balloon1 script = ball.AddComponent<balloon1>();
			script.destroyList = new List<GameObject>();
			script.initialDestroyList = new List<GameObject>();
			ball.AddComponent<Rigidbody>();
			Body(ball, 0.5f, false);
			Look(ball, Kinds[k]);
			// Gold, silver and copper balls (k = 2, 5, 7) get an extra metal child with its own
			// material.
			string metal = k == 2 ? "Gold" : k == 5 ? "Silver" : k == 7 ? "Copper" : null;
			if (metal != null) Look(Obj("Sphere-Metal-" + metal, ball), metal);
			Balls[k] = ball;
			Bat.destroyFabs[k] = Prefab("destroy" + k, "Untagged");
			Bat.destroyFabs[k].AddComponent<destroyMe>();
		}
		Bat.balloonsArray = Balls;
		Bat.pop1X = Prefab("pop1X", "Untagged");

		GameObject[] powerups = new GameObject[5];
		for (int k = 0; k < 5; k++)
		{
			powerups[k] = Prefab("powerup" + k, "Untagged");
			powerUp p = powerups[k].AddComponent<powerUp>();
			// Power-ups 0 and 1 change speed by +1 and -1, 2 and 3 change size by +0.5 and -0.5,
			// and 4 is the multiball.
			p.addSpeed = k == 0 ? 1 : k == 1 ? -1 : 0;
			p.addSize = k == 2 ? 0.5f : k == 3 ? -0.5f : 0;
			p.multiBall = k == 4;
			Body(powerups[k], 0.5f, true);
			powerups[k].AddComponent<Rigidbody>().isKinematic = true;
		}
		Bat.breakoutBall = Prefab("breakoutBall", "breakOutBall");
		breakoutBall bb = Bat.breakoutBall.AddComponent<breakoutBall>();
		bb.powerups = powerups;
		Bat.breakoutBall.AddComponent<Rigidbody>();
		Body(Bat.breakoutBall, 0.3f, false);
		Look(Bat.breakoutBall, "breakoutBall");
		// This runs after the breakout ball exists, so every power-up points at that ball.
		foreach (GameObject p in powerups) p.GetComponent<powerUp>().multi_ball = Bat.breakoutBall;
	}

	static SpecialMeter6000Controller Meter(string kind)
	{
		SpecialMeter6000Controller m = Add<SpecialMeter6000Controller>(kind + "Meter");
		// Each meter carries an Animation component; the stub gives it a state for any name.
		m.gameObject.AddComponent<Animation>();
		m.filling = Obj("filling", m.gameObject).transform;
		Look(m.filling.gameObject, "filling");
		m.sparkles = Add<ParticleEmitter>("sparkles", m.gameObject);
		m.highlight = Obj("highlight", m.gameObject);
		m.highlight_accent = Obj("highlight_accent", m.gameObject);
		Look(m.highlight_accent, "accent");
		m.highlight_sphere = Obj("highlight_sphere", m.gameObject);
		m.arrowEffect = Obj("arrow", Obj("arrows", m.gameObject));
		m.primary_special_highlight_sparkle_texture = Tex("sparkleA");
		m.secondary_special_highlight_sparkle_texture = Tex("sparkleB");
		return m;
	}

	static void Atmosphere()
	{
		AtmosphereController sky = Add<AtmosphereController>("Atmospherics");
		sky.causticsLight = Add<Light>("causticsLight");
		sky.scoreLightRig = Obj("scoreLights");
		// Three score lights hang under the rig.
		for (int k = 0; k < 3; k++) Add<Light>("scoreLight" + k, sky.scoreLightRig);
		sky.particleEmitterA = Add<ParticleEmitter>("emitterA").gameObject;
		sky.particleEmitterB = Add<ParticleEmitter>("emitterB").gameObject;
		sky.particleEmitterC = Add<ParticleEmitter>("emitterC").gameObject;
		sky.particleEmitterColor = Add<ParticleEmitter>("emitterColor").gameObject;
		Obj("Caustics");
		Add<Light>("MainLightContainer");
	}

	static void Specials()
	{
		ElementusPathController path = Add<ElementusPathController>("ElementusSpecialWeapon");
		path.gameObject.AddComponent<Animation>();
		path.particlesEmitter = Add<ParticleEmitter>("pathParticles", path.gameObject);
		path.sceneLight = Add<Light>("sceneLight", path.gameObject).gameObject;
		path.spotLight = Add<Light>("spotLight", path.gameObject);
		path.secondaryTracer = Obj("tracer", path.gameObject);
		// The trail's material is set through the setter, so it is copied to "tracer (Instance)"
		// on first read.
		path.secondaryTracer.AddComponent<TrailRenderer>().material = new Material { name = "tracer" };
	}

	static void LoadMenu(loadMenu m)
	{
		m.batScript = Bat;
		m.introSkin = new GUISkin();
		m.introSkin2 = new GUISkin();
		m.home_screen_background = Stage.Texture("background", 1280, 1024);
		m.logo = Stage.Texture("logo", 512, 128);
		m.picker_foundation = Stage.Texture("picker", 800, 600);
		m.picker_overlay = Stage.Texture("pickerOverlay", 800, 600);
		m.noScreenShot = Tex("noScreenShot");
		m.buttonBackground = m.buttonBackgroundMM = m.buttonBackgroundBO = Tex("button");
		m.buttonBackground_selected = m.buttonBackground_selectedMM = m.buttonBackground_selectedBO = Tex("selected");
		m.buttonBackground_locked = m.buttonBackground_lockedMM = m.buttonBackground_lockedBO = Tex("locked");
		m.stringGameType = new List<string> { "Conquest", "Modus" };
		// Four modi, matching the four textures in each modus list and the four unlock flags.
		m.modusName = new List<string> { "Custom Round", "Breakus Outus", "Infinity", "Midnight Madness" };
		m.modusInfo = new List<string> { "Pick your maps", "Break the balls", "Stay alive", "Play in the dark" };
		m.modus_buttonBackground_normal = Texes("modus", 4);
		m.modus_buttonBackground_selected = Texes("modusSelected", 4);
		m.modus_buttonBackground_locked = Texes("modusLocked", 4);
		// Everything starts locked: 20 maps, 4 modi, and 10 rounds for each of the nine difficulty
		// and mode lists.
		m.unl_conquestMaps = Enumerable.Repeat(false, 20).ToList();
		m.unl_modus = Enumerable.Repeat(false, 4).ToList();
		m.unl_conquestRounds_Easy = Rounds(); m.unl_conquestRounds_Normal = Rounds(); m.unl_conquestRounds_Hard = Rounds();
		m.unl_conquestRounds_EasyMM = Rounds(); m.unl_conquestRounds_NormalMM = Rounds(); m.unl_conquestRounds_HardMM = Rounds();
		m.unl_conquestRounds_EasyBO = Rounds(); m.unl_conquestRounds_NormalBO = Rounds(); m.unl_conquestRounds_HardBO = Rounds();
	}

	static List<bool> Rounds() { return Enumerable.Repeat(false, 10).ToList(); }

	// The menu's entries (rounds, modi or maps) are the empty-text buttons of its list, top down.
	public static void ClickEntry(int index)
	{
		// ElementAt throws when fewer than index + 1 such buttons were drawn. The click lands 10
		// pixels in from the button's top-left corner.
		GUI.Drawn d = Host.Drawn.Where(b => b.Kind == "Button" && b.Text == string.Empty).ElementAt(index);
		Host.Click(d.Rect.x + 10, d.Rect.y + 10);
	}

	// From the load menu as it opens (on Conquest): a difficulty and a round, then START.
	public static void StartRound(string difficulty, int round)
	{
		// Rounds count from 1, so StartRound("Easy", 3) clicks "Easy", then the third empty-text
		// entry, then START.
		Host.Frames(2);
		Host.ClickButton(difficulty);
		ClickEntry(round - 1);
		Host.ClickButton("START");
	}
}
