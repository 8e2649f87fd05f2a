/*
 * Runs FacebookManager and TestScript against a local GraphStandIn that serves the users in
 * users.json, with Host rewriting the Graph API root to it. The constructor finds a free loopback
 * port, starts graph on it and subscribes to Initialized and ProfileDataDownloaded. SignIn sets
 * the page's access token and then adds TestScript, whose start triggers sign-in, while Run
 * records the script's debugText on every frame. The tests check the full profile, the wall-post
 * fields, an empty token and an unknown token. KongregateTests checks that firing a special
 * submits a stat to the hosting page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Sign-in, profile download and wall post through TestScript, against the Graph stand-in
// (stubs/FacebookGraph) started here on a free port.
public class FacebookTests : IDisposable
{
	readonly GraphStandIn graph;
	readonly FacebookManager manager;
	bool? initialized;
	int downloaded;
	TestScript script;
	readonly List<string> shown = new List<string>();

	public FacebookTests()
	{
		Stage.Fresh();
		string users = Path.Combine(Stage.Data, "users.json");
		File.WriteAllText(users, @"[{""token"": ""tok-ada"", ""id"": ""1001"", ""first_name"": ""Ada"", ""last_name"": ""Lovelace"",
			""friends"": [{""id"": ""1002"", ""name"": ""Ben Friend""}, {""id"": ""1003"", ""name"": ""Cy Friend""}]}]");
		// Listening on port 0 lets the system pick a free port; the listener is stopped before
		// GraphStandIn binds that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		graph = new GraphStandIn(port, users);
		Host.UrlRewrites["https://graph.facebook.com/"] = graph.Root;
		manager = new GameObject("FacebookManager").AddComponent<FacebookManager>();
		manager.facebookApplicationRootUrl = graph.Root.TrimEnd('/');
		// initialized stays null until the event fires, so a sign-in that never reports can be
		// told apart from one that fails.
		manager.Initialized += success => initialized = success;
		manager.ProfileDataDownloaded += profile => downloaded++;
	}

	public void Dispose() { graph.Dispose(); }

	// Runs frames until the condition holds, noting what TestScript showed after each.
	bool Run(Func<bool> condition)
	{
		// Gives up after 5 s; shown gains one entry per frame run.
		return Host.RunUntil(() => { shown.Add(script.debugText); return condition(); }, 5);
	}

	static bool AllDone(FacebookProfile p)
	{
		return p != null && p.SmallPicDownloaded && p.LargePicDownloaded && p.BasicInfoDownloaded && p.FriendsDownloaded;
	}

	void SignIn(string token)
	{
		HostingPage.AccessToken = token;
		script = new GameObject("TestScript").AddComponent<TestScript>();
		// Returns once sign-in has failed or all four parts of the profile are in.
		Assert.True(Run(() => initialized == false || AllDone(manager.facebookProfile)));
	}

	[Fact]
	public void AKnownTokenSignsInAndDownloadsTheWholeProfile()
	{
		SignIn("tok-ada");
		Host.Frame();

		FacebookProfile p = manager.facebookProfile;
		Assert.True(initialized);
		// Four download events, matching the four flags AllDone checks.
		Assert.Equal(4, downloaded);
		Assert.Equal(1001L, p.FacebookId);
		Assert.Equal(new[] { 200, 200, 50, 50 }, new[] { p.LargeProfilePicture.width, p.LargeProfilePicture.height, p.SmallProfilePicture.width, p.SmallProfilePicture.height });
		Assert.Equal(new[] { "1002 Ben Friend", "1003 Cy Friend" }, p.Friends.Select(f => f.FacebookId + " " + f.Name));
		Assert.NotNull(Host.FindDrawn("Label", "Ada Lovelace"));
		// Exactly two textures are drawn, one per profile picture.
		Assert.Equal(2, Host.Drawn.Count(d => d.Kind == "Texture"));
		Assert.Null(p.ErrorMessage);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheTestWallPostReachesTheFeedAndItsCallbackGetsNoError()
	{
		SignIn("tok-ada");
		// TestScript posts once on its own; the pause and two further frames give its callback
		// time to run.
		Assert.True(Run(() => graph.Posts.Count == 1));
		System.Threading.Thread.Sleep(200);
		int frames = 0;
		Run(() => ++frames > 2);

		GraphStandIn.Post post = graph.Posts[0];
		Assert.Equal("1001", post.UserId);
		Assert.Equal("tok-ada", post.Fields["access_token"]);
		Assert.Equal("http://www.google.ca", post.Fields["link"]);
		Assert.Equal("http://www.tutorialsphere.com/images/tutorialThumbs/20090729183827_How-to-Create-a-Vector-Smiley-Icon.jpg", post.Fields["picture"]);
		Assert.Equal("The Name|Test Caption|This is the post description.", post.Fields["name"] + "|" + post.Fields["caption"] + "|" + post.Fields["description"]);
		Assert.Equal(@"{""value"": ""CUSTOM"", ""friends"": ""SELF""}", post.Fields["privacy"]);
		Assert.Equal(@"{""name"": ""Custom Link"", ""link"": ""http://www.google.ca""}", post.Fields["actions"]);
		// Every text shown was either the waiting message or four True/False flags.
		Assert.All(shown, text => Assert.Matches("^Waiting for Facebook login...$|^((True|False){4})$", text));
		Assert.Equal("TrueTrueTrueTrue", script.debugText);

		// Every field reaches the feed whole, whatever its characters.
		manager.facebookProfile.PostToWall(new WallPost { Message = "Rematch tonight: Grace & Alan, best of 2+1", LinkUrl = "http://play.example.net/versus?map=ridge&seat=2", PictureUrl = "http://play.example.net/p.png",
			Action = new WallPostAction { Name = "Play \"Ridge\"", LinkUrl = "http://play.example.net/versus?map=ridge&seat=2" } }, error => { });
		// Fields with &, + and quotes arrive whole, and the & in the link does not split off a
		// seat field.
		Assert.True(Run(() => graph.Posts.Count == 2));
		Assert.Equal("Rematch tonight: Grace & Alan, best of 2+1", graph.Posts[1].Fields["message"]);
		Assert.Equal("http://play.example.net/versus?map=ridge&seat=2", graph.Posts[1].Fields["link"]);
		LitJson.JsonData action = LitJson.JsonMapper.ToObject(graph.Posts[1].Fields["actions"]);
		Assert.Equal("Play \"Ridge\"|http://play.example.net/versus?map=ridge&seat=2", action["name"] + "|" + action["link"]);
		Assert.False(graph.Posts[1].Fields.ContainsKey("seat"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnEmptyTokenFailsSignInAndDownloadsNothing()
	{
		// An empty token fails sign-in and creates no profile, so no download is reported.
		SignIn(string.Empty);
		Host.Frames(3);

		Assert.False(initialized);
		Assert.Null(manager.facebookProfile);
		Assert.Equal(0, downloaded);
	}

	[Fact]
	public void AnUnknownTokenIsRefusedYetEveryPartEnds()
	{
		// An unknown token still reports all four parts, but with a 400 error and no name.
		SignIn("tok-nobody");
		FacebookProfile p = manager.facebookProfile;
		Assert.Equal(4, downloaded);
		Assert.StartsWith("400", p.ErrorMessage);
		Assert.Null(p.FirstName);

		string error = "none";
		// Posting with the refused token returns a 400 error to the callback, and graph records no
		// post.
		p.PostToWall(new WallPost { LinkUrl = "http://example.org", PictureUrl = "http://example.org/p.png" }, e => error = e);
		Assert.True(Host.RunUntil(() => error != "none", 5));
		Assert.StartsWith("400", error);
		Assert.Empty(graph.Posts);
	}
}

// The game's stats reach the hosting page; here a fired fire special.
public class KongregateTests
{
	[Fact]
	public void AFiredSpecialSubmitsItsStatToThePage()
	{
		// Builds just enough of a game: input slot 6 is held down and the fire meter is set to 25
		// before two frames run.
		Stage.Fresh();
		Stage.MainCamera();
		GameObject holder = Host.Prefab("holders");
		batSingleplay bat = holder.AddComponent<batSingleplay>();
		bat.inputManager = holder.AddComponent<configMenu>();
		bat.inputManager.isInputDown[6] = true;
		score s = new GameObject("score").AddComponent<score>();
		s.batScript = bat;
		s.fireMeterScript_ = holder.AddComponent<SpecialMeter6000Controller>();
		s.waterMeterScript_ = holder.AddComponent<SpecialMeter6000Controller>();
		s.earthMeterScript_ = holder.AddComponent<SpecialMeter6000Controller>();
		s.airMeterScript_ = holder.AddComponent<SpecialMeter6000Controller>();
		s.fireMeter = 25;
		GameObject weapon = new GameObject("ElementusSpecialWeapon");
		ElementusPathController path = weapon.AddComponent<ElementusPathController>();
		path.particlesEmitter = weapon.AddComponent<ParticleEmitter>();
		weapon.AddComponent<Animation>();
		path.sceneLight = new GameObject("scene light");
		path.sceneLight.AddComponent<Light>();
		path.spotLight = new GameObject("spot light").AddComponent<Light>();
		path.secondaryTracer = new GameObject("tracer");
		path.secondaryTracer.AddComponent<TrailRenderer>().material = new Material();

		Host.Frames(2);

		Assert.Equal(0, s.fireMeter);
		// Firing empties the meter and makes exactly one kongregate.stats.submit call, for
		// fireMeter with the value 1.
		Assert.Single(HostingPage.Calls, c => c.Key == "kongregate.stats.submit" && (string)c.Value[0] == "fireMeter" && (int)c.Value[1] == 1);
		Assert.Empty(Host.Exceptions);
	}
}
