/*
 * The host's side of the engine stand-in (no Unity type): what the engine and the editor would do
 * around the scripts. The host builds the objects a scene holds, sets the fields the Inspector would
 * set, runs frames, feeds input, reads the screen and the sounds, and builds each level it loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		// Where PlayerPrefs are kept (the UNITY_PREFS_FILE environment variable, or beside the build).
		public static string PrefsFile = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		// Address prefixes WWW sends elsewhere, e.g. "https://graph.facebook.com/" to a local stand-in.
		public static readonly Dictionary<string, string> UrlRewrites = new Dictionary<string, string>();

		// Builds the objects of a level that Application.LoadLevel loads.
		public static Action<string> LevelLoader;

		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> Played = new List<string>();

		public static float FrameTime = 1f / 60;

		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			Physics.Reset();
			Network.Reset();
			HostingPage.Reset();
			GUI.drawn.Clear();
			GUILayout.scrollContents.Clear();
			Exceptions.Clear();
			Played.Clear();
			UrlRewrites.Clear();
			LevelLoader = null;
			Screen.width = 1280;
			Screen.height = 1024;
			Application.SetLoaded(string.Empty);
		}

		public static void Seed(int seed) { Random.source = new System.Random(seed); }

		internal static string Rewrite(string url)
		{
			foreach (KeyValuePair<string, string> r in UrlRewrites)
				if (url.StartsWith(r.Key)) return r.Value + url.Substring(r.Key.Length);
			return url;
		}

		// A prefab: kept out of the scene, its scripts never run; children parented to it are prefab parts.
		public static GameObject Prefab(string name)
		{
			Engine.buildingAsset = true;
			try { return new GameObject(name); }
			finally { Engine.buildingAsset = false; }
		}

		public static void Frame() { Engine.Frame(FrameTime); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void RunSeconds(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime)); }

		// Runs frames until the condition holds. Past the given game seconds it goes on, slowly, while
		// outside work (a download) may still end it, and gives up (false) once as long has passed in real time (10 s at least).
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			DateTime deadline = DateTime.UtcNow.AddSeconds(Math.Max(10, maxSeconds));
			for (float t = 0; !condition(); t += FrameTime)
			{
				if (t > maxSeconds && DateTime.UtcNow > deadline) return false;
				if (t > maxSeconds) System.Threading.Thread.Sleep(5);
				Frame();
			}
			return true;
		}

		// ---- input ----

		public static void Hold(string key) { Input.held.Add(Input.Named(key)); }
		public static void Release(string key) { Input.held.Remove(Input.Named(key)); }

		// Pressed for the next frame only.
		public static void Tap(string key)
		{
			Hold(key);
			Input.tapped.Add(Input.Named(key));
		}

		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		// The mouse at a point given in GUI coordinates (origin top left).
		public static void MoveMouse(float x, float y) { Input.mouse = new Vector3(x, Screen.height - y, 0); }

		public static void HoldMouse(int button, bool down) { Input.buttons[button] = down; }

		// Presses and releases the left button at a point (GUI coordinates), one frame each.
		public static void Click(float x, float y)
		{
			MoveMouse(x, y);
			Input.buttons[0] = true;
			Input.buttonTapped[0] = true;
			Frames(2);
		}

		// A click on the GUI button showing this text, as a real click on it gives.
		public static void ClickButton(string text)
		{
			Input.buttons[0] = true;
			Input.buttonTapped[0] = true;
			Frame();
			GUI.clickText = text;
			Frame();
		}

		// Types into the text field that now shows the given text, on the next frame.
		public static void Type(string over, string text)
		{
			GUI.typedOver = over;
			GUI.typedText = text;
		}

		// ---- screen and sound ----

		public static IList<GUI.Drawn> Drawn { get { return GUI.drawn; } }

		public static GUI.Drawn FindDrawn(string kind, string text)
		{
			foreach (GUI.Drawn d in GUI.drawn) if (d.Kind == kind && d.Text == text) return d;
			return null;
		}

		public static bool IsPlaying(string clipName)
		{
			foreach (Component c in Engine.Components())
			{
				AudioSource s = c as AudioSource;
				if (s != null && s.isPlaying && s.clip.name == clipName) return true;
			}
			return false;
		}

		// ---- network ----

		public static IList<Network.Sent> Rpcs { get { return Network.sent; } }

		public static void StartServer() { Network.Broadcast("OnServerInitialized", null); }
		public static void Disconnect() { Network.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected); }

		// Delivers an RPC to the scripts of another object, as it would arrive on the other player.
		public static void Deliver(Network.Sent rpc, GameObject to)
		{
			foreach (Component c in to.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(rpc.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (m == null || m.GetCustomAttribute<RPC>() == null) continue;
				try { m.Invoke(c, rpc.args); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
	}
}
