/*
 * Covers the small per-object scripts. Spinners are measured by their turn over 60 frames, and the
 * counter and the self-destroying and level-surviving objects are timed. The tests also cover the
 * ball's launch and speed-up against a block, followSnake's delayed trail, batz turning with the
 * launcher, and balloon triggers removing groups of three. TurnOverASecond and Delta turn two
 * Euler readings into signed per-axis changes.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The small behaviours.
public class SmallBehaviourTests
{
	/// <summary>
	/// Creates a named object at the position and attaches T to it.
	/// </summary>
	static T Add<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Adds a sphere collider of the given radius and a rigidbody, kinematic or not as asked.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic, float radius)
	{
		go.AddComponent<SphereCollider>().radius = radius;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = kinematic;
		return body;
	}

	// The turn over one second, each angle taken the short way round.
	static Vector3 TurnOverASecond(Transform t)
	{
		Vector3 a = t.eulerAngles;
		// Sixty frames are taken as one second.
		Host.Frames(60);
		Vector3 b = t.eulerAngles;
		return new Vector3(Delta(a.x, b.x), Delta(a.y, b.y), Delta(a.z, b.z));
	}

	static float Delta(float a, float b)
	{
		// C#'s % keeps the sign of b − a, so d lies between −360 and 360; folding past ±180 gives
		// the short way round, e.g. a = 350, b = 10: d = −340, returned as 20.
		float d = (b - a) % 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	static void AssertTurn(Vector3 expected, Vector3 turn)
	{
		// An Euler triple read back may be the other one of the same rotation, x running backward.
		Assert.Equal(expected.x, Mathf.Abs(turn.x), 1);
		Assert.Equal(expected.y, turn.y, 1);
		Assert.Equal(expected.z, turn.z, 1);
	}

	[Fact]
	public void SpinnersCountersAndTimersRunAtTheirRates()
	{
		Stage.Fresh();
		rotateLava lava = Add<rotateLava>("lava", Vector3.zero);
		rotateWater water = Add<rotateWater>("water", Vector3.zero);
		rotateSphere sphere = Add<rotateSphere>("sphere", Vector3.zero);
		// The sphere turns under a kinematic holder; once the holder's body is not kinematic its
		// turn is zero.
		Rigidbody holder = Body(new GameObject("ball"), true, 0.5f);
		sphere.transform.parent = holder.transform;
		CoreAnimator core = Add<CoreAnimator>("core", Vector3.zero);
		core.xRing = new GameObject("x");
		core.yRing = new GameObject("y");
		core.zRing = new GameObject("z");
		core.vectorZ = new Vector3(0, 0, 10);
		core.relativeSpeed = 2;
		Numerics numerics = Add<Numerics>("numerics", Vector3.zero);
		GameObject kept = Add<dontDestroy>("kept", Vector3.zero).gameObject;
		Host.Frame();

		AssertTurn(new Vector3(2, 3, 5), TurnOverASecond(lava.transform));
		AssertTurn(new Vector3(5, 7, 9), TurnOverASecond(water.transform));
		// Its y (seeded start 356) passes 359 and restarts at 0: a degree more than 7.
		AssertTurn(new Vector3(5, 8, 9), TurnOverASecond(sphere.transform));
		holder.isKinematic = false;
		AssertTurn(Vector3.zero, TurnOverASecond(sphere.transform));
		// Twenty degrees a second is vectorZ's 10 times relativeSpeed 2.
		Assert.Equal(20, TurnOverASecond(core.zRing.transform).z, 1);

		// One count a fixed step of 0.02 s.
		Assert.Equal((int)(Time.time / 0.02f + 0.001f) % 10, numerics.lValue);
		GameObject effect = Add<destroyMe>("effect", Vector3.zero).gameObject;
		// Alive at 1.45 seconds and gone by 1.55, so its lifetime lies between.
		Host.RunSeconds(1.45f);
		Assert.True(effect);
		Host.RunSeconds(0.1f);
		Assert.False(effect);

		// Loading a level destroys the ordinary lava object but keeps the dontDestroy one; a
		// destroyed object tests false.
		Application.LoadLevel("next");
		Host.Frame();
		Assert.True(kept);
		Assert.False(lava);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ABallLaunchesDownAndSpeedsUpToAHundredAndABlockGoesWhenHit()
	{
		Stage.Fresh();
		ball b = Add<ball>("ball", Vector3.zero);
		Rigidbody body = Body(b.gameObject, false, 0.5f);
		body.mass = 2;
		GameObject wall = Add<block>("block", new Vector3(0, -4, 0)).gameObject;
		wall.AddComponent<SphereCollider>();
		Host.Frames(2);
		// Two frames in, the ball already moves down at 55.
		Assert.Equal(-55, body.velocity.y, 3);
		Host.Frames(4);
		// The block 4 below is gone within four more frames of being hit.
		Assert.False(wall);
		Host.RunSeconds(1);
		Assert.Equal(0, body.velocity.x);
		// After a second it falls straight down at a speed between 100 and 110.
		Assert.InRange(-body.velocity.y, 100, 110);

		// followSnake: where the ball was 49 frames before, at its velocity.
		followSnake tail = Add<followSnake>("tail", Vector3.zero);
		Body(tail.gameObject, true, 0.1f);
		tail.myFollowObject = b.transform;
		float[] ys = new float[60];
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
			ys[i] = b.transform.position.y;
		}
		// ys[10] is the ball's height 49 frames before the last one read (59 − 49).
		Assert.Equal(ys[59 - 49], tail.transform.position.y);
		Assert.Equal(body.velocity, tail.rigidbody.velocity);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BatzTurnsWithTheLauncherButNotWhileItFalls()
	{
		Stage.Fresh();
		GameObject inputs = new GameObject("inputs");
		inputs.tag = "inputs";
		inputs.AddComponent<configMenu>();
		batSingleplay launcher = Host.Prefab("launcher").AddComponent<batSingleplay>();
		launcher.horizontal = 1;
		launcher.horizontal2 = 0.5f;
		batz bat = Add<batz>("batz", new Vector3(5, 0, 0));
		bat.centerPoint = new GameObject("center");
		bat.batscript = launcher;
		// Starting at (5, 0, 0) about a centre at the origin, 60 frames end at (0, 5, 0), a
		// quarter turn at the same radius.
		Host.Frames(60);
		Assert.Equal(0, bat.transform.position.x, 3);
		Assert.Equal(5, bat.transform.position.y, 3);

		// While the launcher falls, ten frames leave x at 0, so batz does not turn.
		launcher.fallingDown = true;
		Host.Frames(10);
		Assert.Equal(0, bat.transform.position.x, 3);
	}

	/// <summary>
	/// The trigger child has radius 0.6, so balloons one apart overlap (0.6 + 0.6 &gt; 1) and
	/// balloons eight apart do not.
	/// </summary>
	static GameObject Balloon(int i, float x)
	{
		GameObject balloon = new GameObject("balloon" + i);
		balloon.transform.position = new Vector3(x, 0, 0);
		balloonTrigger t = Add<balloonTrigger>("trigger" + i, balloon.transform.position);
		t.gameObject.tag = "ballTrigger1";
		t.transform.parent = balloon.transform;
		Body(t.gameObject, true, 0.6f).GetComponent<SphereCollider>().isTrigger = true;
		return balloon;
	}

	[Fact]
	public void ThreeOverlappingBalloonsGoButAPairStays()
	{
		Stage.Fresh();
		GameObject[] balloons = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Three in a row at x 0, 1, 2; a pair at 10, 11.
			balloons[i] = Balloon(i, i < 3 ? i : i + 7);
		}
		Host.Frames(5);
		// The row 0–1–2 touches in a chain of three and all go; the pair at 10 and 11 has only two
		// and stays.
		Assert.False(balloons[0] || balloons[1] || balloons[2]);
		Assert.True(balloons[3] && balloons[4]);
	}

	[Fact]
	public void ABalloonGoneElsewhereIsNoLongerCountedAsANeighbour()
	{
		Stage.Fresh();
		GameObject gone = Balloon(0, 0), middle = Balloon(1, 1);
		Host.Frames(5);
		// The middle balloon touched the one now destroyed; if it were still counted, adding the
		// third would make three and remove the middle one.
		Object.Destroy(gone);
		Host.Frames(5);
		GameObject next = Balloon(2, 2);
		Host.Frames(5);
		Assert.True(middle && next); // a pair stays
		Assert.Empty(Host.Exceptions);
	}
}
