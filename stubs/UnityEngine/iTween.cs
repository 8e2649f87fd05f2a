/*
 * Stand-in for iTween, the tweening library the scripts call (not the library itself): written here
 * from its callers alone. Each tween is a component on the tweened object that runs over "time"
 * seconds after "delay" (scaled time), easing linearly, and sends onstart, onupdate and oncomplete
 * (to their *target objects, by default the tweened one). Hashtable keys match in any case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Dictionary<string, object> args;
	float duration = 1, delay, elapsed;
	bool begun, finished;
	Action begin;
	Action<float> apply;
	Func<object> value;

	static iTween Launch(GameObject target, Hashtable hash, Action<iTween> setup)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Dictionary<string, object>();
		foreach (DictionaryEntry e in hash) tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// Only time and delay set the timing here. Keys such as speed and looptype are ignored, so
		// every tween runs once over its time, unlike iTween, which derives time from speed and
		// can loop.
		tween.duration = tween.Number("time", 1);
		tween.delay = tween.Number("delay", 0);
		setup(tween);
		return tween;
	}

	float Number(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

	bool Flag(string key) { return args.ContainsKey(key) && (bool)args[key]; }

	// The given x, y and z (or a whole vector under vectorKey) over a starting vector.
	Vector3 Over(Vector3 start, string vectorKey)
	{
		if (vectorKey != null && args.ContainsKey(vectorKey))
		{
			object v = args[vectorKey];
			return v is Transform ? ((Transform)v).position : (Vector3)v;
		}
		return new Vector3(Number("x", start.x), Number("y", start.y), Number("z", start.z));
	}

	Vector3 Amount(float scale)
	{
		Vector3 a = args.ContainsKey("amount") && args["amount"] is Vector3 ? (Vector3)args["amount"] : new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
		return a * scale;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	static Color Lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}

	void Callback(string name, object arg, bool withArg)
	{
		if (!args.ContainsKey(name)) return;
		GameObject to = args.ContainsKey(name + "target") ? (GameObject)args[name + "target"] : gameObject;
		if (!to) return;
		// Only the method name is sent, since onstartparams and oncompleteparams are never read
		// here. iTween passes them as the message argument.
		if (withArg) to.SendMessage((string)args[name], arg);
		else to.SendMessage((string)args[name]);
	}

	void Update()
	{
		if (finished) return;
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			begun = true;
			if (begin != null) begin();
			Callback("onstart", null, false);
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
		apply(t);
		if (value != null) Callback("onupdate", value(), true);
		if (t < 1) return;
		finished = true;
		Callback("oncomplete", null, false);
		Destroy(this);
	}

	// ---- position ----

	Vector3 Position { get { return Flag("islocal") ? transform.localPosition : transform.position; } }

	void Place(Vector3 p)
	{
		if (Flag("islocal")) transform.localPosition = p;
		else transform.position = p;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 from = Vector3.zero, to = Vector3.zero;
			tw.begin = () => { from = tw.Position; to = tw.Over(from, "position"); };
			tw.apply = t => tw.Place(Lerp(from, to, t));
		});
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 to = tw.Position, from = tw.Over(to, "position");
			tw.Place(from);
			tw.apply = t => tw.Place(Lerp(from, to, t));
		});
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 home = Vector3.zero, amount = tw.Amount(1);
			tw.begin = () => home = tw.Position;
			tw.apply = t =>
			{
				Vector3 r = new Vector3(UnityEngine.Random.Range(-1f, 1f) * amount.x, UnityEngine.Random.Range(-1f, 1f) * amount.y, UnityEngine.Random.Range(-1f, 1f) * amount.z);
				tw.Place(t < 1 ? home + r * (1 - t) : home);
			};
		});
	}

	// ---- scale ----

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 from = Vector3.zero, to = Vector3.zero;
			tw.begin = () => { from = tw.transform.localScale; to = tw.Over(from, "scale"); };
			tw.apply = t => tw.transform.localScale = Lerp(from, to, t);
		});
	}

	public static void ScaleAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 from = Vector3.zero, by = tw.Amount(1);
			tw.begin = () => from = tw.transform.localScale;
			tw.apply = t => tw.transform.localScale = from + by * t;
		});
	}

	// ---- rotation ----

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Vector3 from = Vector3.zero, turn = Vector3.zero;
			bool local = tw.Flag("islocal");
			tw.begin = () =>
			{
				from = local ? tw.transform.localEulerAngles : tw.transform.eulerAngles;
				Vector3 to = tw.Over(from, "rotation");
				// Each angle takes the shorter way round.
				turn = new Vector3(Shorter(to.x - from.x), Shorter(to.y - from.y), Shorter(to.z - from.z));
			};
			tw.apply = t =>
			{
				Quaternion q = Quaternion.Euler(from + turn * t);
				if (local) tw.transform.localRotation = q;
				else tw.transform.rotation = q;
			};
		});
	}

	static float Shorter(float degrees)
	{
		degrees %= 360;
		return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
	}

	static void Turn(GameObject target, Hashtable args, float scale)
	{
		Launch(target, args, tw =>
		{
			Quaternion from = Quaternion.identity;
			Vector3 by = tw.Amount(scale);
			tw.begin = () => from = tw.transform.localRotation;
			tw.apply = t => tw.transform.localRotation = from * Quaternion.Euler(by * t);
		});
	}

	// Amounts in full turns.
	public static void RotateBy(GameObject target, Hashtable args) { Turn(target, args, 360); }

	// Amounts in degrees.
	public static void RotateAdd(GameObject target, Hashtable args) { Turn(target, args, 1); }

	public static void PunchRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			Quaternion home = Quaternion.identity;
			Vector3 amount = tw.Amount(1);
			tw.begin = () => home = tw.transform.localRotation;
			tw.apply = t => tw.transform.localRotation = t < 1 ? home * Quaternion.Euler(amount * ((float)Math.Sin(t * Math.PI * 8) * (1 - t))) : home;
		});
	}

	// ---- colour ----

	List<Material> Materials()
	{
		List<Material> found = new List<Material>();
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) if (r.material != null) found.Add(r.material);
		return found;
	}

	/// <summary>
	/// Only renderer materials under the object fade in this stub. iTween also fades GUITexture and
	/// GUIText components.
	/// </summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			List<Material> mats = null;
			List<float> from = new List<float>();
			float to = tw.Number("alpha", tw.Number("amount", 0));
			tw.begin = () => { mats = tw.Materials(); foreach (Material m in mats) from.Add(m.color.a); };
			tw.apply = t =>
			{
				for (int i = 0; i < mats.Count; i++)
				{
					Color c = mats[i].color;
					c.a = from[i] + (to - from[i]) * t;
					mats[i].color = c;
				}
			};
		});
	}

	/// <summary>
	/// Only materials and lights are tinted here. iTween's ColorTo also tints GUITexture and
	/// GUIText components.
	/// </summary>
	public static void ColorTo(GameObject target, Color color, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		Launch(target, args, tw =>
		{
			List<Material> mats = null;
			Light[] lights = null;
			List<Color> from = new List<Color>();
			tw.begin = () =>
			{
				mats = tw.Materials();
				lights = tw.GetComponentsInChildren<Light>();
				foreach (Material m in mats) from.Add(m.color);
				foreach (Light l in lights) from.Add(l.color);
			};
			tw.apply = t =>
			{
				for (int i = 0; i < mats.Count; i++) mats[i].color = Lerp(from[i], color, t);
				for (int i = 0; i < lights.Length; i++) lights[i].color = Lerp(from[mats.Count + i], color, t);
			};
		});
	}

	// Ends every tween running on the object, where it stands.
	public static void Stop(GameObject target)
	{
		foreach (Component c in target.components.ToArray())
		{
			iTween tw = c as iTween;
			if (tw == null || tw.finished) continue;
			tw.finished = true;
			Destroy(tw);
		}
	}

	// ---- values ----

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, tw =>
		{
			object from = tw.args["from"], to = tw.args["to"];
			object current = from;
			tw.value = () => current;
			// Only colours and numbers tween in this stub, and every other value goes through
			// Convert.ToSingle. iTween's ValueTo also tweens Vector2, Vector3 and Rect values.
			if (from is Color)
				tw.apply = t => current = Lerp((Color)from, (Color)to, t);
			else
			{
				float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
				tw.apply = t => current = a + (b - a) * t;
			}
		});
	}

	// ---- camera fade: a full-screen texture whose alpha is tweened ----

	static GUITexture fade;

	public static GameObject CameraFadeAdd()
	{
		if (!fade)
		{
			fade = new GameObject("iTween Camera Fade").AddComponent<GUITexture>();
			fade.color = new Color(0, 0, 0, 0);
		}
		return fade.gameObject;
	}

	static void CameraFade(Hashtable args, bool from)
	{
		GameObject go = CameraFadeAdd();
		Launch(go, args, tw =>
		{
			float amount = tw.Number("amount", 0), start = 0, end = 0;
			if (from) fade.color = new Color(0, 0, 0, amount);
			tw.begin = () => { start = fade.color.a; end = from ? 0 : amount; };
			tw.apply = t => fade.color = new Color(0, 0, 0, start + (end - start) * t);
		});
	}

	public static void CameraFadeTo(Hashtable args) { CameraFade(args, false); }
	public static void CameraFadeFrom(Hashtable args) { CameraFade(args, true); }
}
