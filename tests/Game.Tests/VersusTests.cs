using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Network versus.
public class VersusTests
{
	/// <summary>
	/// Index i names the colour of prefab "i", whose tag is "ball-" plus colours[i].
	/// </summary>
	static readonly string[] colours = { "water", "fire", "gold", "air", "earth", "silver", "copper", "black" };
	/// <summary>
	/// Set again by each Scene call; the assembly turns off parallel test runs, so one test's Scene
	/// cannot replace another's.
	/// </summary>
	static GameObject core;
	static GameObject[] balls;
	static configMenu inputs;

	// What the versus scene holds around the launchers: camera, audio, inputs, core, score counter and
	// the ball prefabs "0"-"7" (balloon1 reads its data from a batSingleplay on the launcher).
	static void Scene()
	{
		Stage.Fresh();
		Stage.MainCamera();
		AudioController audio = AudioController.Instance;
		inputs = new GameObject("inputs").AddComponent<configMenu>();
		inputs.tag = "inputs";
		core = new GameObject("core");
		core.tag = "centerGlobe";
		// The launchers sit 6 below the core at y 85 and the other player's blower 6 above it at y
		// 97.
		core.transform.position = new Vector3(-1.9f, 91, 2);
		core.AddComponent<SphereCollider>();
		new GameObject("score") { tag = "scoreCounter" }.AddComponent<score>().enabled = false;
		balls = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			balls[i] = Host.Prefab(i.ToString());
			balls[i].tag = "ball-" + colours[i];
			balls[i].AddComponent<SphereCollider>();
			balls[i].AddComponent<Rigidbody>();
			balloon1 b = balls[i].AddComponent<balloon1>();
			// Each ball gets its lists set, as the Inspector would.
			b.destroyList = new List<GameObject>();
			b.initialDestroyList = new List<GameObject>();
		}
	}

	static GameObject Part(string name, bool rendered = false)
	{
		GameObject go = new GameObject(name);
		if (rendered) go.AddComponent<Renderer>();
		return go;
	}

	static TextMesh Text(string name) { return Part(name, true).AddComponent<TextMesh>(); }

	// A launcher with bat or breakoutBat and the Inspector's values; the "launcher" tag marks the one
	// this game's balls and spawnscript look up.
	static dynamic Launcher(Type type, string tag, configMenu input = null)
	{
		GameObject go = Part("bat");
		go.tag = tag;
		go.transform.position = new Vector3(-1.9f, 85, 2);
		go.AddComponent<SphereCollider>();
		go.AddComponent<NetworkView>();
		go.AddComponent<batSingleplay>().enabled = false;
		GameObject blower = Part("blower", true);
		blower.transform.parent = go.transform;
		blower.transform.localPosition = new Vector3(0, 0.7f, 0.1f);
		dynamic bat = go.AddComponent(type);
		bat.centerPoint = core;
		bat.placers = Part("placers");
		bat.balloonsArray = balls;
		// One pop prefab per ball, named "pop" plus the ball's name.
		bat.destroyFabs = balls.Select(b => Host.Prefab("pop" + b.name)).ToArray();
		bat.pop1X = Host.Prefab("pop");
		bat.timer = Part("timer").AddComponent<GUIText>();
		bat.bats = Enumerable.Range(0, 5).Select(i => Part("ring" + i)).ToArray();
		bat.colorsLeft = new bool[8];
		// Only the first seven colours get a shown material; colour 7 has none.
		bat.dummieMaterials = colours.Take(7).Select(c => new Material { name = c }).ToArray();
		bat.balloonBlower = blower;
		bat.gameOverMesh = Text("gameOver");
		bat.completeMesh = Text("complete");
		bat.proceedMesh = Text("proceed");
		bat.time2ShootMesh = Text("shotClock");
		bat.irisControllers = Enumerable.Range(0, 6).Select(i => Part("iris" + i).AddComponent<IrisController>()).ToArray();
		bat.lvl2load = "versus01.txt";
		bat.mapList = new List<string>();
		bat.otherNetworkBat = Part("otherBat");
		bat.otherNetworkBatDummie = Part("otherBlower", true);
		bat.otherNetworkBatDummie.transform.position = new Vector3(-1.9f, 97, 2);
		// Only bat gets an input manager, a core animator and its lists; breakoutBat is left
		// without them.
		if (type == typeof(bat))
		{
			// With no input given, the scene's shared inputs are used, so a client can be given
			// keys of its own.
			bat.inputManager = input ?? inputs;
			bat.coreScript = core.AddComponent<CoreAnimator>();
			bat.coreScript.xRing = bat.coreScript.yRing = bat.coreScript.zRing = core;
			bat.balloonlist = new List<GameObject>();
			bat.touching_balloonlist = new List<GameObject>();
			bat.about2DestroyList = new List<GameObject>();
			bat.myTree = new List<GameObject>();
		}
		return bat;
	}

	static List<Network.Sent> Sent(Component bat, string name)
	{
		// Keeps the logged RPCs sent through this bat's network view under this name.
		return Host.Rpcs.Where(r => r.view == bat.networkView && r.name == name).ToList();
	}

	/// <summary>
	/// Counts objects carrying any of the eight ball tags.
	/// </summary>
	static int BallsInPlay() { return colours.Sum(c => GameObject.FindGameObjectsWithTag("ball-" + c).Length); }

	[Fact]
	public void TheServerPlaysTheMapsFolderMapAndTradesMovesWithTheClientByRpc()
	{
		Scene();
		bat server = Launcher(typeof(bat), "launcher");
		spawnscript spawn = Part("spawn").AddComponent<spawnscript>();
		spawn.playerPrefab = Host.Prefab("networkBat").transform;
		spawn.playerPrefab.gameObject.AddComponent<NetworkView>();
		Host.Frame();

		// Starting the server spawns a bat found as "server-bat" with the "server" tag and loads
		// versus01: six balls, the first at (−1.02, 91.51, 2).
		Host.StartServer();
		Assert.Equal("server", GameObject.Find("server-bat").tag);
		Assert.Equal(6, server.balloonlist.Count);
		Assert.Equal(new Vector3(-1.02f, 91.51f, 2), server.balloonlist[0].transform.position);
		Assert.Equal(1, server.difficulty);

		configMenu clientKeys = Part("clientInputs").AddComponent<configMenu>();
		// The client fires on Return, so one key press in the single host does not fire both
		// launchers.
		clientKeys.inputString[2] = "Return";
		bat client = Launcher(typeof(bat), "Untagged", clientKeys);
		client.gameObject.SendMessage("OnConnectedToServer");
		Host.RunSeconds(1.5f);
		// After 1.5 seconds the clock shows 1 and one getBalloonList RPC has gone out for each of
		// the six balls.
		Assert.Equal("Time: 1", server.timer.text);
		Assert.Equal(6, Sent(server, "getBalloonList").Count);
		// Space fires the server's shot: seven balls in its list.
		Host.Tap("space");
		Host.Frame();
		Assert.Equal(7, server.balloonlist.Count);
		Assert.Contains("fireBall", Host.Played);

		// Delivering each server RPC to the client gives it six balls, the server's clock and
		// position, and a hidden blower dummy of the last random colour.
		foreach (Network.Sent rpc in Host.Rpcs.Where(r => r.view == server.networkView).ToList()) Host.Deliver(rpc, client.gameObject);
		Assert.Equal(6, client.balloonlist.Count);
		Assert.Equal(Sent(server, "ringShrink").Last().args[2], client.tijd);
		Assert.Equal(server.transform.position, client.otherNetworkBat.transform.position);
		Assert.StartsWith(colours[(int)Sent(server, "remoteRand").Last().args[0]], client.otherNetworkBatDummie.renderer.material.name);
		Assert.False(client.otherNetworkBatDummie.renderer.enabled);

		// The client's first shot only loads a colour; the next one is sent, not spawned.
		Host.Tap("return");
		// A second's wait between the shots.
		Host.RunSeconds(1);
		int inPlay = BallsInPlay();
		Host.Tap("return");
		Host.Frame();
		Assert.Equal(inPlay, BallsInPlay());
		Network.Sent shot = Assert.Single(Sent(client, "shootBall"));
		// Delivered to the server, the shot adds an eighth ball of the sent colour where the
		// server shows the other player's blower.
		Host.Deliver(shot, server.gameObject);
		Assert.Equal(8, server.balloonlist.Count);
		Assert.Equal(balls[(int)shot.args[0]].tag, server.balloonlist.Last().tag);
		Assert.Equal(server.otherNetworkBatDummie.transform.position, server.balloonlist.Last().transform.position);

		// The stand-in has one player: the bat it instantiated goes when a player leaves.
		spawn.gameObject.SendMessage("OnPlayerDisconnected", Network.player);
		Host.Frame();
		Assert.Null(GameObject.Find("server-bat"));

		string reloaded = null;
		// Records the level asked for, so the test can check that disconnecting reloads the
		// current level.
		Host.LevelLoader = level => reloaded = level;
		Host.Disconnect();
		Host.Frame();
		Assert.Equal(0, BallsInPlay());
		// Disconnecting removes every ball and reloads the level that is loaded.
		Assert.Equal(Application.loadedLevelName, reloaded);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Every theory below runs once per launcher type.
	/// </summary>
	public static readonly TheoryData<Type> Launchers = new TheoryData<Type> { typeof(bat), typeof(breakoutBat) };

	/// <summary>
	/// Scene plus a "launcher" launcher and one frame; the tests start the server themselves.
	/// </summary>
	static dynamic Server(Type type)
	{
		Scene();
		dynamic bat = Launcher(type, "launcher");
		Host.Frame();
		return bat;
	}

	/// <summary>
	/// Sends the connect message only; no server is started.
	/// </summary>
	static dynamic Client(Type type, string tag)
	{
		Scene();
		dynamic client = Launcher(type, tag);
		client.gameObject.SendMessage("OnConnectedToServer");
		return client;
	}

	// An RPC as the other player's game would send it.
	static void Receive(dynamic bat, string name, params object[] args)
	{
		// The RPC has a name and arguments but no view.
		Host.Deliver(new Network.Sent { name = name, args = args }, bat.gameObject);
	}

	[Theory]
	[MemberData(nameof(Launchers))]
	public void AMissingMapLeavesTheBoardEmptyAndMapListComesFirst(Type type)
	{
		dynamic bat = Server(type);
		// An empty map is written and "missing.txt" is never created; both must leave zero balls
		// without throwing.
		File.WriteAllText(Path.Combine(Stage.Data, "maps", "empty.txt"), "");
		foreach (string map in new[] { "missing.txt", "empty.txt" })
		{
			bat.lvl2load = map;
			Host.StartServer();
			Assert.Equal(0, (int)bat.balloonlist.Count);
			Assert.Empty(Host.Exceptions);
		}

		// lvl2load is still "empty.txt", yet six balls load, so the first mapList entry is used
		// before lvl2load.
		bat.mapList.Add("versus01.txt");
		Host.StartServer();
		Assert.Equal(6, (int)bat.balloonlist.Count);
	}

	[Theory]
	[MemberData(nameof(Launchers))]
	public void AClientWithNoBallsLeftShootsWithoutHanging(Type type)
	{
		Client(type, "Untagged");
		Host.RunSeconds(1);
		// Shoots on a background thread and waits at most 5 seconds, so a hang fails the test
		// instead of blocking the run.
		System.Threading.Thread shot = new System.Threading.Thread(() => { Host.Tap("space"); Host.Frame(); }) { IsBackground = true };
		shot.Start();
		Assert.True(shot.Join(5000));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[MemberData(nameof(Launchers))]
	public void TheServerIgnoresUnknownBallsAndColoursAndKeepsItsOwnClock(Type type)
	{
		dynamic bat = Server(type);
		Host.StartServer();
		// Ball 8 is past the eight prefabs, −1 is below them, and colour 7 has no shown material;
		// all three must be ignored.
		Receive(bat, "getBalloonList", 8, Vector3.zero);
		Receive(bat, "shootBall", -1);
		Receive(bat, "remoteRand", 7);
		// The server keeps its own clock, 0, against the sent 99, but still moves the other bat to
		// (1, 2, 3).
		Receive(bat, "ringShrink", new Vector3(1, 2, 3), Vector3.zero, 99f);
		Assert.Equal(6, (int)bat.balloonlist.Count);
		Assert.Null(bat.otherNetworkBatDummie.renderer.material);
		Assert.Equal(0f, (float)bat.tijd);
		Assert.Equal(new Vector3(1, 2, 3), bat.otherNetworkBat.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[MemberData(nameof(Launchers))]
	public void EachLauncherShootsOnSpaceAndDropsItsBallsOnDisconnect(Type type)
	{
		dynamic bat = Server(type);
		Host.StartServer();
		Host.RunSeconds(1);
		Host.Tap("space");
		Host.Frame();
		// Six map balls plus the one shot.
		Assert.Equal(7, BallsInPlay());
		Assert.Single(Sent(bat, "serverShot"));

		Host.Disconnect();
		Host.Frame();
		Assert.Equal(0, BallsInPlay());
		Assert.Empty(Host.Exceptions);
	}

	// Balls the server sends take the ball's name, as its own do, so the client can pop them.
	[Theory]
	[MemberData(nameof(Launchers))]
	public void BallsReceivedFromTheServerPopOnTheClient(Type type)
	{
		// Here the client itself carries the "launcher" tag.
		dynamic client = Client(type, "launcher");
		Host.Frame();
		// Three placers one apart at y 88, 89 and 90 each receive a ball of colour 0.
		for (int y = 88; y < 91; y++)
		{
			GameObject slot = Part("placer");
			slot.tag = "placer";
			slot.transform.position = new Vector3(-1.9f, y, 2);
			slot.AddComponent<SphereCollider>().isTrigger = true;
			Receive(client, "getBalloonList", 0, slot.transform.position);
		}
		Host.RunSeconds(2);
		Assert.Empty(Host.Exceptions);
		// The three same-coloured balls in a column must all pop within two seconds.
		Assert.Equal(0, BallsInPlay());
	}

	// A cleared map's balls go from the list before the next map's balls are sent.
	[Theory]
	[MemberData(nameof(Launchers))]
	public void TheNextMapSendsOnlyItsOwnBalls(Type type)
	{
		dynamic bat = Server(type);
		// A one-line map written for this test, played before versus01.
		File.WriteAllText(Path.Combine(Stage.Data, "maps", "black.txt"), "&7#-1.9#90@T@1");
		bat.mapList.Add("black.txt");
		bat.mapList.Add("versus01.txt");
		Host.StartServer();
		Host.RunSeconds(1.5f);
		// After 1.5 seconds the first map shows as complete.
		Assert.True(bat.completeMesh.renderer.enabled);
		int sent = Sent(bat, "getBalloonList").Count;
		Host.Tap("space");
		Host.Frames(2);
		// Space moves on to versus01, which sends exactly its six balls and none left from the
		// first map.
		Assert.Equal(6, Sent(bat, "getBalloonList").Count - sent);
		Assert.Empty(Host.Exceptions);
	}
}
