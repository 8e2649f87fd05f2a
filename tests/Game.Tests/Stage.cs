using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's part for the tests: a fresh stand-in over a copy of the shipped data folder, and the
// plain things a scene holds (cameras, textures, skins).
static class Stage
{
	public static string Data;

	public static void Fresh()
	{
		Host.Reset();
		Data = Directory.CreateTempSubdirectory("data").FullName;
		Copy(Path.Combine(System.AppContext.BaseDirectory, "Assets"), Data);
		Application.dataPath = Data;
		Host.PrefsFile = Path.Combine(Data, "prefs.txt");
		Host.Seed(7);
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<AudioListener>();
		return go.AddComponent<Camera>();
	}

	public static Texture2D Texture(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}
}
