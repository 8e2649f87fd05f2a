/*
 * Stand-in for the Unity engine (not the engine itself): the application, screen and time, player
 * preferences kept in a file, Resources read from the data folder, and WWW through .NET's HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		static readonly List<string> levels = new List<string>();
		static string levelName = string.Empty;

		// The data folder; by default the Assets folder shipped beside the game's build.
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");

		/// <summary>
		/// Always false in this stub, whereas Unity gives true while running in the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return levelName; } }
		/// <summary>
		/// Gives the level's place in the order levels were first loaded in this run, or -1 before
		/// any load, whereas Unity gives the level's index in the build settings.
		/// </summary>
		public static int loadedLevel { get { return levels.IndexOf(levelName); } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// The index counts the levels loaded so far in this run, not the build settings as in
		/// Unity, so an index not yet loaded throws.
		/// </summary>
		public static void LoadLevel(int index) { LoadLevel(levels[index]); }

		internal static void SetLoaded(string name)
		{
			if (!levels.Contains(name)) levels.Add(name);
			levelName = name;
		}

		// Every level is part of this build, so each is fully streamed.
		public static float GetStreamProgressForLevel(string levelName) { return 1; }

		public static void ExternalCall(string functionName, params object[] args) { HostingPage.Call(functionName, args); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields fixed at 1280x1024 that anyone may set, whereas in Unity they are
		/// read-only and follow the window.
		/// </summary>
		public static int width = 1280, height = 1024;
		public static bool lockCursor, showCursor = true;
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	// Kept in a file (path is the host's setting) so preferences last between runs.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = StandIn.Host.PrefsFile;
				if (values != null && loadedFrom == file) return values;
				values = new Dictionary<string, string>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		/// <summary>
		/// Rewrites the whole file on every set, whereas Unity writes to disk on Save or at quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
			File.WriteAllLines(loadedFrom, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}

		static string Get(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : null;
		}

		public static bool HasKey(string key) { return Get(key) != null; }

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(loadedFrom);
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		/// <summary>
		/// Parses whatever text is stored, so a key set with SetString("5") gives 5 here, whereas
		/// Unity keeps the types apart and gives 0 for a key of another type.
		/// </summary>
		public static int GetInt(string key)
		{
			int v;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		public static float GetFloat(string key)
		{
			float v;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		public static string GetString(string key) { return Get(key) ?? string.Empty; }
	}

	public class TextAsset : Object
	{
		internal string content;

		public string text { get { return content; } }
	}

	// Assets under the data folder's Resources folder; folder and file names match in any case.
	public static class Resources
	{
		static string Find(string dir, string name, bool wantDirectory)
		{
			if (!Directory.Exists(dir)) return null;
			IEnumerable<string> entries = wantDirectory ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
			foreach (string e in entries.OrderBy(e => e, StringComparer.Ordinal))
			{
				string n = wantDirectory ? Path.GetFileName(e) : Path.GetFileNameWithoutExtension(e);
				if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return e;
			}
			return null;
		}

		static string Folder(string path)
		{
			string dir = Find(Application.dataPath, "Resources", true);
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				if (dir != null) dir = Find(dir, part, true);
			return dir;
		}

		static Object LoadFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					return new TextAsset { name = name, content = File.ReadAllText(file) };
				case ".png":
				case ".jpg":
					return Texture2D.FromBytes(File.ReadAllBytes(file), name);
				case ".wav":
					return WavClip(File.ReadAllBytes(file), name);
				default:
					return null;
			}
		}

		// Reads the sample rate and length of a PCM wave file.
		static AudioClip WavClip(byte[] d, string name)
		{
			int rate = BitConverter.ToInt32(d, 24), channels = BitConverter.ToInt16(d, 22), bits = BitConverter.ToInt16(d, 34);
			int at = 12, dataBytes = 0;
			while (at + 8 <= d.Length)
			{
				int size = BitConverter.ToInt32(d, at + 4);
				if (d[at] == 'd' && d[at + 1] == 'a' && d[at + 2] == 't' && d[at + 3] == 'a') { dataBytes = size; break; }
				at += 8 + size;
			}
			return new AudioClip { name = name, frequency = rate, samples = dataBytes / Math.Max(1, channels * bits / 8) };
		}

		public static Object Load(string path)
		{
			int slash = path.LastIndexOf('/');
			string dir = slash < 0 ? Folder(string.Empty) : Folder(path.Substring(0, slash));
			string file = dir == null ? null : Find(dir, path.Substring(slash + 1), false);
			return file == null ? null : LoadFile(file);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Folder(path);
			if (dir == null) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(LoadFile).Where(o => o != null && systemTypeInstance.IsInstanceOfType(o)).ToArray();
		}
	}

	// A download through HttpClient (file:// is read from disk); POST when given a body.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;
		readonly int madeInFrame = Engine.frameCount;
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			request = Fetch(StandIn.Host.Rewrite(url), postData);
		}

		async Task<byte[]> Fetch(string url, byte[] postData)
		{
			try
			{
				if (url.StartsWith("file://")) return File.ReadAllBytes(url.Substring(7));
				HttpResponseMessage response;
				if (postData == null) response = await client.GetAsync(url);
				else
				{
					ByteArrayContent body = new ByteArrayContent(postData);
					body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await client.PostAsync(url, body);
				}
				byte[] content = await response.Content.ReadAsByteArrayAsync();
				if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return content;
			}
			catch (Exception e)
			{
				failure = e.Message;
				return new byte[0];
			}
		}

		// As in the engine, not done before a frame has passed since it was made.
		public bool isDone { get { return request.IsCompleted && Engine.frameCount > madeInFrame; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromBytes(bytes, string.Empty); } }
	}
}
