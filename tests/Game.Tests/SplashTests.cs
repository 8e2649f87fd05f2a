using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The splash loader.
public class SplashTests
{
	static GameObject Shape(string name)
	{
		GameObject go = new GameObject(name);
		// A new material per shape, so each logo's alpha is read separately.
		go.AddComponent<Renderer>().material = new Material();
		return go;
	}

	static splashLoader Splash()
	{
		Stage.Fresh();
		Stage.MainCamera();
		GameObject go = new GameObject("splash");
		go.AddComponent<Animation>();
		splashLoader s = go.AddComponent<splashLoader>();
		s.sparkles = new GameObject("sparkles").AddComponent<ParticleEmitter>();
		s.filling = Shape("filling").transform;
		s.highlight = new GameObject("highlight");
		s.highlight_accent = new GameObject("accent");
		s.highlight_sphere = new GameObject("sphere");
		s.lorlerixLogo = Shape("logo1");
		s.ffLogo = Shape("logo2");
		s.elementusLogo = Shape("logo3");
		s.keyLight = new GameObject("key").AddComponent<Light>();
		s.fillLight = new GameObject("fill").AddComponent<Light>();
		s.loaderText = new GameObject("loader").AddComponent<GUIText>();
		return s;
	}

	static float Alpha(GameObject logo) { return logo.renderer.material.color.a; }

	[Fact]
	public void LoadedLevelsTurnTheTextToClickToBeginAndAKeyFadesIntoTheStart()
	{
		splashLoader s = Splash();
		s.baseColor = new Color(0.2f, 0.4f, 0.8f, 1);
		Host.Frame();
		Assert.Equal("100%", s.loaderText.text);
		Assert.True(s.highlight.active);
		// The filling takes baseColor's green of 0.4.
		Assert.Equal(0.4f, s.filling.renderer.material.color.g);

		// Times add up: at about 0.6 seconds the first logo is fully shown and the second hidden.
		Host.RunSeconds(0.6f);
		Assert.Equal("Click To Begin", s.loaderText.text);
		Assert.Equal(1, Alpha(s.lorlerixLogo), 2);
		Assert.Equal(0, Alpha(s.ffLogo), 2);
		Host.RunSeconds(0.6f);
		Assert.Equal(1, s.loaderText.material.color.a, 2);
		Host.RunSeconds(3);
		// By about 4.2 seconds the filling has grown to a z scale of 1.
		Assert.Equal(1, s.filling.localScale.z, 1);

		// At about 7.4 seconds the second logo has replaced the first, and at about 13.9 the third
		// has replaced the second.
		Host.RunSeconds(3.2f);
		Assert.Equal(0, Alpha(s.lorlerixLogo), 2);
		Assert.Equal(1, Alpha(s.ffLogo), 2);
		Host.RunSeconds(6.5f);
		Assert.Equal(0, Alpha(s.ffLogo), 2);
		Assert.Equal(1, Alpha(s.elementusLogo), 2);

		Host.Tap("space");
		// Still unloaded 1.9 seconds after the key and on "start" by 2.1, so the load comes
		// between.
		Host.RunSeconds(1.9f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Host.RunSeconds(0.2f);
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
