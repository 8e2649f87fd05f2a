/*
 * Drives elementus_editor through its GUI buttons and mouse clicks via Host. The constructor runs
 * before each test, building two collider slots on layer 8, two ball prefabs and a second camera,
 * then runs 120 frames so the start-up screenshots are taken. Place maps a world slot to screen
 * coordinates with Px around the centre (640, 512), and Press parks the pointer and clicks a named
 * button. The tests check the saved map line, PNG thumbnails, confirmation windows, loading, ball
 * mass under the gravity toggle and the scene loaded on test or exit. GlobuleTests exercises
 * ball_editor physics on its own.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The level editor and its globules.
public class EditorTests
{
	// Pixels per unit at z = 2, 12 units before the 60-degree main camera of Stage.MainCamera.
	const float Px = 73.9f;
	/// <summary>
	/// Both slots lie on the z = 2 plane that Px is measured for.
	/// </summary>
	static readonly Vector3 SlotA = new Vector3(-1.5f, 0.5f, 2), SlotB = new Vector3(1, 0.5f, 2);

	readonly Camera main, shot;
	readonly elementus_editor editor;
	readonly int shots;

	// The editor scene over a demo folder without pictures: two slots naming ball prefabs 0 (water)
	// and 1 (fire); runs until the start-up screenshots are taken, counting them (each hides the
	// editor's GUI for a frame).
	public EditorTests()
	{
		Stage.Fresh();
		// Deleting every picture forces the start-up pass to make a fresh screenshot for each map.
		foreach (string png in Directory.GetFiles(Path.GetDirectoryName(Demo("x")), "*.png")) File.Delete(png);
		main = Stage.MainCamera();
		GameObject shotCamera = new GameObject("screenshot camera");
		// The second camera is tagged MainCamera, disabled, and renders into a 200x120 texture,
		// the size every thumbnail is checked against.
		shotCamera.tag = "MainCamera";
		shot = shotCamera.AddComponent<Camera>();
		shot.enabled = false;
		shot.targetTexture = new RenderTexture { width = 200, height = 120 };
		editor = new GameObject("editor").AddComponent<elementus_editor>();
		editor.balloonsArray = new[] { Ball("0", "ball-water"), Ball("1", "ball-fire") };
		editor.balloonlist = new System.Collections.Generic.List<GameObject>();
		editor.centerPoint = new GameObject("center");
		// lLayer is the mask for layer 8 (the slots, 256); llLayer is the mask for layer 9 (the
		// balls, 512).
		editor.lLayer = 1 << 8;
		editor.llLayer = 1 << 9;
		editor.mainCamera = main;
		editor.screenShotCamera = shot;
		Body("0", 8, SlotA);
		Body("1", 8, SlotB);
		for (int i = 0; i < 120; i++)
		{
			Host.Frame();
			// A frame in which the Load Map button is not drawn counts as one screenshot.
			if (Host.FindDrawn("Button", "Load Map") == null) shots++;
		}
	}

	static GameObject Body(string name, int layer, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = at;
		go.AddComponent<SphereCollider>();
		return go;
	}

	static GameObject Ball(string name, string tag)
	{
		GameObject b = Host.Prefab(name);
		b.tag = tag;
		b.layer = 9;
		b.AddComponent<SphereCollider>();
		b.AddComponent<Rigidbody>();
		return b;
	}

	/// <summary>
	/// For SlotA, x = 640 + 73.9 * -1.5 = 529.15 and y = 512 - 73.9 * 0.5 = 475.05.
	/// </summary>
	static void Place(Vector3 slot) { Host.Click(640 + Px * slot.x, 512 - Px * slot.y); }

	static void Press(string button)
	{
		Host.MoveMouse(10, 10);
		Host.ClickButton(button);
		Host.Frame();
	}

	static GameObject[] Balls(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	static string Demo(string file) { return Path.Combine(Stage.Data, "resources", "demo", file); }
	static string FirstLine(string file) { return File.ReadAllLines(Demo(file))[0]; }

	// The width and height a PNG file's header gives.
	static string PngSize(string file)
	{
		byte[] d = File.ReadAllBytes(Demo(file));
		// A PNG stores width and height as big-endian 32-bit values at bytes 16 to 19 and 20 to
		// 23; only the low two bytes of each are read, which holds for sizes below 65536.
		return (d[18] << 8 | d[19]) + "x" + (d[22] << 8 | d[23]);
	}

	Texture2D Thumb()
	{
		// Reads the editor's private mapScreenShot field by reflection.
		return (Texture2D)typeof(elementus_editor).GetField("mapScreenShot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editor);
	}

	[Fact]
	public void PlacedBallsAreSavedUnderANewNameClearedLoadedBackAndTested()
	{
		string[] maps = Directory.GetFiles(Path.GetDirectoryName(Demo("x")), "*.txt");
		// There must be one start-up screenshot per map file, each 200x120.
		Assert.Equal(maps.Length, shots);
		foreach (string map in maps) Assert.Equal("200x120", PngSize(Path.ChangeExtension(Path.GetFileName(map), "png")));
		Assert.True(main.enabled && !shot.enabled);
		Host.Type("My Map", "Ring Test");
		Host.Frame();
		Place(SlotA);
		Place(SlotB);

		Press("Save Map");
		Press("Demo01_01.txt");
		Host.Type("Demo01_01.txt", "mymap");
		Press("save");
		Assert.Equal("&0#-1.5#0.5&1#1#0.5@Sample Author@Ring Test@2@trackName@", FirstLine("mymap.txt"));
		Host.RunSeconds(0.2f);
		Assert.Equal("200x120", PngSize("mymap.png"));

		Press("Clear Map");
		Assert.Empty(Balls("ball-water"));
		Assert.Empty(Balls("ball-fire"));

		Press("Load Map");
		Press("mymap.txt");
		Host.Frame();
		Assert.Equal(200, Thumb().width);
		Assert.Equal(120, Thumb().height);
		Assert.NotNull(Host.FindDrawn("Label", "Author: Sample Author"));
		Assert.NotNull(Host.FindDrawn("Label", "Mapname: Ring Test"));
		Assert.NotNull(Host.FindDrawn("Label", "Spheres: 2"));
		Press("Load");
		Assert.Equal(SlotA, Balls("ball-water")[0].transform.position);
		Assert.Equal(SlotB, Balls("ball-fire")[0].transform.position);

		Press("Test Map");
		Assert.StartsWith("&0#-1.5#0.5&1#1#0.5@", FirstLine("editor map.txt"));
		Assert.Equal("lvl1", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EditsRemoveBallsToggleTheirMassAskBeforeLosingWorkAndOverwriteAMap()
	{
		Place(SlotA);
		// Holding and releasing the right button (1) over a placed ball removes it.
		Host.HoldMouse(1, true);
		Host.Frame();
		Host.HoldMouse(1, false);
		Host.Frame();
		Assert.Empty(Balls("ball-water"));

		Place(SlotA);
		// With gravity on, newly placed balls get mass 0.9; turning it off sets every ball back to
		// 1.
		Press("Gravity: on");
		Place(SlotB);
		Assert.Equal(0.9f, Balls("ball-water")[0].rigidbody.mass);
		Assert.Equal(0.9f, Balls("ball-fire")[0].rigidbody.mass);
		Press("Gravity: off");
		Assert.Equal(1f, Balls("ball-water")[0].rigidbody.mass);
		Assert.Equal(1f, Balls("ball-fire")[0].rigidbody.mass);

		Press("Clear Map");
		// Clearing unsaved work asks first, and the balls stay until Yes is pressed.
		Assert.NotNull(Host.FindDrawn("Window", "Not saved yet. Are you sure ?"));
		Assert.Single(Balls("ball-water"));
		Press("  Yes  ");
		Assert.Empty(Balls("ball-water"));

		Place(SlotB);
		Press("Save Map");
		Press("Demo01_01.txt");
		Press("save");
		// Saving over an existing file asks first, and the file stays unchanged until Yes is
		// pressed.
		Assert.NotNull(Host.FindDrawn("Window", "File exists - Overwrite ?"));
		Assert.StartsWith("&0#-1.02#", FirstLine("Demo01_01.txt"));
		Press("  Yes  ");
		Assert.StartsWith("&1#1#0.5@", FirstLine("Demo01_01.txt"));

		Press("Exit");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LoadWithoutAChoiceDoesNothingAndAConfirmedTestSavesTheMapItLoads()
	{
		Press("Load Map");
		// Load with nothing chosen keeps the window open and, even with an unsaved ball on the
		// board, raises no unsaved warning.
		Press("Load");
		Assert.NotNull(Host.FindDrawn("Window", "Load Map"));
		Press("cancel");
		Place(SlotA);
		Press("Load Map");
		Press("Load");
		Assert.Null(Host.FindDrawn("Window", "Not saved yet. Are you sure ?"));
		Press("cancel");

		Press("Test Map");
		// Testing unsaved work asks first; Yes writes editor map.txt and loads lvl1.
		Press("  Yes  ");
		Assert.StartsWith("&0#-1.5#0.5@", FirstLine("editor map.txt"));
		Assert.Equal("lvl1", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnExistingNameWithoutItsExtensionAsksBeforeOverwritingAndAnEmptyTestFreesTheButtons()
	{
		string old = FirstLine("Demo01_02.txt");
		Place(SlotA);
		Press("Save Map");
		Press("Demo01_01.txt");
		// A name typed without .txt still matches the existing Demo01_02.txt and triggers the
		// overwrite question.
		Host.Type("Demo01_01.txt", "Demo01_02");
		Press("save");
		Assert.NotNull(Host.FindDrawn("Window", "File exists - Overwrite ?"));
		Assert.Equal(old, FirstLine("Demo01_02.txt"));
		Press("  Yes  ");
		Assert.StartsWith("&0#-1.5#0.5@", FirstLine("Demo01_02.txt"));
		Host.RunSeconds(0.2f);

		Place(SlotB);
		Press("Clear Map");
		Press("  Yes  ");
		// Testing an empty map, then confirming, must leave the Load Map button working.
		Press("Test Map");
		Press("  Yes  ");
		Press("Load Map");
		Assert.NotNull(Host.FindDrawn("Window", "Load Map"));
		Assert.Empty(Host.Exceptions);
	}
}

// ball_editor, the globule the editor places.
public class GlobuleTests
{
	/// <summary>
	/// Each call starts a fresh stage with a centerGlobe collider at (0, 0, 2) and one layer-9 ball
	/// of the given mass, whose ball_editor mask is layer 9.
	/// </summary>
	static ball_editor Globule(float mass, Vector3 at)
	{
		Stage.Fresh();
		Stage.MainCamera();
		GameObject center = new GameObject("center");
		center.tag = "centerGlobe";
		center.transform.position = new Vector3(0, 0, 2);
		center.AddComponent<SphereCollider>();
		GameObject go = new GameObject("globule");
		go.tag = "ball-water";
		go.layer = 9;
		go.transform.position = at;
		go.AddComponent<SphereCollider>();
		go.AddComponent<Rigidbody>().mass = mass;
		ball_editor globule = go.AddComponent<ball_editor>();
		globule.layer = 1 << 9;
		return globule;
	}

	[Fact]
	public void ALooseGlobuleDriftsToTheCentreAndSnapsToAPlacer()
	{
		ball_editor globule = Globule(1, new Vector3(3, 0, 2));
		GameObject placer = new GameObject("placer");
		placer.tag = "placer";
		placer.transform.position = new Vector3(1, 0, 2);
		placer.AddComponent<SphereCollider>().radius = 0.25f;

		// Starting at x = 3, the globule drifts toward the centre and stops, kinematic, exactly on
		// the placer at x = 1.
		Assert.True(Host.RunUntil(() => globule.rigidbody.isKinematic, 5));
		Assert.Equal(placer.transform.position, globule.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMouseDragsALooseGlobuleOnASpringAndLetsGo()
	{
		ball_editor globule = Globule(0.9f, new Vector3(2, 0, 2));
		// 73.9 is Px, so (2, 0, 2) sits at screen (787.8, 512); the pointer then moves two units
		// up while the left button is held.
		Host.MoveMouse(640 + 73.9f * 2, 512);
		Host.HoldMouse(0, true);
		Host.Frame();
		Host.MoveMouse(640 + 73.9f * 2, 512 - 73.9f * 2);
		Host.RunSeconds(2);
		Assert.True(Vector3.Distance(new Vector3(2, 2, 2), globule.transform.position) < 0.5f);
		// Drag is 10 while the globule is held and drops to 0 once the button is released.
		Assert.Equal(10, globule.rigidbody.drag);

		Host.HoldMouse(0, false);
		Host.Frame();
		Assert.Equal(0, globule.rigidbody.drag);
		Assert.Empty(Host.Exceptions);
	}
}
