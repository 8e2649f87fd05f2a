using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The Zuma mini-game. The frog turns about the centre and fires marbles up into the chain,
// which runs left along y = 4 on a path of two waypoints.
public class ZumaTests
{
	static readonly string[] Colours = { "red", "green", "blue", "yellow", "purple", "orange", "white" };

	static void Path(params Vector3[] points)
	{
		GameObject go = new GameObject("path");
		go.tag = "waypoints";
		ZumaStartSpot spot = go.AddComponent<ZumaStartSpot>();
		spot.waypoints = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			spot.waypoints[i] = new GameObject("waypoint").transform;
			spot.waypoints[i].position = points[i];
		}
	}

	static GameObject Marble(string colour, Vector3 at, bool rigid)
	{
		GameObject go = new GameObject(colour);
		go.transform.position = at;
		go.AddComponent<SphereCollider>();
		if (rigid) go.AddComponent<Rigidbody>();
		go.AddComponent<ZumaMovement>();
		return go;
	}

	// The chain's marbles are the snake's children, front (left) first, one apart, on their way
	// from the path's first waypoint to its second.
	static ZumaSnake Chain(float front, float speed, out GameObject[] marbles, params string[] colours)
	{
		Path(new Vector3(8, 4, 2), new Vector3(-8, 4, 2));
		ZumaSnake snake = new GameObject("snake").AddComponent<ZumaSnake>();
		marbles = new GameObject[colours.Length];
		for (int i = 0; i < colours.Length; i++)
		{
			marbles[i] = Marble(colours[i], new Vector3(front + i, 4, 2), true);
			marbles[i].transform.parent = snake.transform;
			marbles[i].GetComponent<ZumaMovement>().speed = speed;
			marbles[i].GetComponent<ZumaMovement>().targetwaypoint = 1;
		}
		return snake;
	}

	// The frog at (x, 1) on z = 0, about a centre at (x, 0), its blower above it; the marble
	// prefabs and the materials that show the loaded colour.
	static ZumaShooter Frog(ZumaSnake snake, float x)
	{
		GameObject inputs = new GameObject("inputs");
		inputs.tag = "inputs";
		GameObject frog = new GameObject("frog");
		frog.transform.position = new Vector3(x, 1, 0);
		GameObject blower = new GameObject("balloonBlower");
		blower.AddComponent<Renderer>();
		blower.transform.position = new Vector3(x, 1.5f, 0);
		blower.transform.parent = frog.transform;
		ZumaShooter shooter = frog.AddComponent<ZumaShooter>();
		shooter.inputManager = inputs.AddComponent<configMenu>();
		shooter.centerPoint = new GameObject("centre");
		shooter.centerPoint.transform.position = new Vector3(x, 0, 0);
		shooter.balloonBlower = blower;
		shooter.SnakeScript = snake;
		shooter.balloonsArray = new GameObject[Colours.Length];
		shooter.dummieMaterials = new Material[Colours.Length];
		for (int i = 0; i < Colours.Length; i++)
		{
			GameObject prefab = Host.Prefab(Colours[i]);
			prefab.AddComponent<SphereCollider>();
			prefab.AddComponent<Rigidbody>();
			prefab.AddComponent<ZumaBalls>();
			shooter.dummieMaterials[i] = new Material { name = Colours[i] };
			prefab.AddComponent<Renderer>().material = shooter.dummieMaterials[i];
			shooter.balloonsArray[i] = prefab;
		}
		return shooter;
	}

	static void Turn(string key)
	{
		Host.Hold(key);
		Host.Frames(10);
		Host.Release(key);
		Host.Frames(10);
	}

	[Fact]
	public void TheFrogTurnsAndFiresMarblesThatRemoveThreeOfAColourOrJoinTheChain()
	{
		Stage.Fresh();
		GameObject[] chain;
		ZumaSnake snake = Chain(-1.3f, 0.5f, out chain, "green", "red", "red", "yellow", "yellow");
		ZumaShooter shooter = Frog(snake, 0);
		Transform frog = shooter.transform;
		Renderer loader = shooter.balloonBlower.renderer;

		Host.RunSeconds(0.8f);
		Host.Tap("space");
		Host.Frame();
		GameObject red = snake.launchedBall;
		Assert.Equal("red", red.name);
		Assert.False(loader.enabled);
		string next = loader.material.name;
		Host.Tap("space"); // too soon: no second marble
		Host.Frames(3);
		Assert.Same(red, snake.launchedBall);
		Assert.Equal(2, red.transform.position.z);
		Assert.True(red.transform.position.y > 1.5f);
		Assert.True(Host.RunUntil(() => !chain[1] && !chain[2], 2));
		Assert.False(red);
		Assert.True(chain[0] && chain[3]);

		// input 0 turns the frog left about the centre, input 1 back; the MouseLeft axis too
		Turn("left");
		Assert.True(frog.position.x < -0.1f);
		Turn("right");
		Assert.Equal(0, frog.position.x, 3);
		Host.SetAxis("MouseLeft", 1);
		Host.Frames(6);
		Assert.True(frog.position.x < -0.1f);
		Host.SetAxis("MouseLeft", -1);
		Host.Frames(6);
		Host.SetAxis("MouseLeft", 0);
		Assert.Equal(0, frog.position.x, 3);
		Assert.Equal(1, frog.position.y, 3);
		Assert.True(loader.enabled);

		// the marble shown next, fired at the yellow one, joins the chain and runs on with it
		Assert.True(Host.RunUntil(() => chain[3].transform.position.x < 0.2f, 5));
		Host.Click(640, 512);
		GameObject other = snake.launchedBall;
		Assert.StartsWith(other.name, next);
		Assert.NotEqual("yellow", other.name);
		Assert.True(Host.RunUntil(() => snake.launchedBall == null, 2));
		Vector3 joined = other.transform.position;
		float gap = chain[3].transform.position.x - joined.x;
		Host.RunSeconds(1);
		Assert.True(other && chain[3] && chain[4]);
		Assert.True(other.transform.position.x < joined.x - 0.3f);
		Assert.InRange(other.transform.position.y, joined.y, joined.y + 0.2f);
		Assert.InRange(chain[3].transform.position.x - other.transform.position.x, gap - 0.2f, gap + 0.2f);
		Assert.Empty(Host.Exceptions);
	}

	// A red fired just behind the blue marble goes in behind it, beside the reds, and all three go;
	// the next marble, blue, fired into the blue one, joins it: two of a colour stay.
	[Fact]
	public void AMarbleJoinsOnTheSideItMeetsAndTwoOfAColourStay()
	{
		Stage.Fresh();
		GameObject[] chain;
		ZumaSnake snake = Chain(-1, 0, out chain, "blue", "red", "red");
		Frog(snake, -0.7f);
		Host.RunSeconds(0.8f);
		Host.Tap("space");
		Assert.True(Host.RunUntil(() => !chain[1] && !chain[2], 2));
		Assert.True(chain[0]);

		Host.RunSeconds(0.8f);
		Host.Tap("space");
		Host.Frame();
		GameObject blue = snake.launchedBall;
		Assert.Equal("blue", blue.name);
		Assert.True(Host.RunUntil(() => snake.launchedBall == null, 2));
		Assert.True(chain[0] && blue);
		Assert.Empty(Host.Exceptions);
	}

	// Off a rigidbody and not looping, a marble stops within reach of the last waypoint; a looping one
	// turns back to the first; the follower is where its leader was 49 frames before, at its speed.
	[Fact]
	public void MarblesStopAtThePathsEndOrLoopAndAFollowerTrailsItsLeader()
	{
		Stage.Fresh();
		Path(new Vector3(0, 0, 2), new Vector3(4, 0, 2));
		GameObject stops = Marble("stops", new Vector3(-2, 0, 2), false);
		GameObject loops = Marble("loops", new Vector3(-2, 1, 2), true);
		loops.GetComponent<ZumaMovement>().loop = true;
		GameObject follower = new GameObject("follower");
		follower.AddComponent<Rigidbody>();
		follower.AddComponent<followSnake>().myFollowObject = loops.transform;
		Host.RunSeconds(3);
		Assert.False(stops.GetComponent<ZumaMovement>().enabled);
		Vector3 end = stops.transform.position;
		Assert.True(Vector3.Distance(end, new Vector3(4, 0, 2)) <= 1.5f);
		Assert.True(loops.GetComponent<ZumaMovement>().enabled);
		Assert.True(loops.rigidbody.velocity.x < 0);
		List<Vector3> trail = new List<Vector3>();
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
			trail.Add(loops.transform.position);
		}
		Assert.Equal(end, stops.transform.position);
		Assert.Equal(trail[10], follower.transform.position);
		Assert.Equal(loops.rigidbody.velocity, follower.rigidbody.velocity);
		Assert.Empty(Host.Exceptions);
	}
}
