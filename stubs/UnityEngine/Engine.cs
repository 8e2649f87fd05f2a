/*
 * Stand-in for the Unity engine (not the engine itself): the player loop that calls the scripts.
 * Each frame: Start for new scripts, FixedUpdate and physics at a fixed step, Update, coroutines,
 * LateUpdate, OnGUI, end-of-frame coroutines, then destroys and a pending level load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool buildingAsset;
		internal static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;
		internal static int frameCount, fixedStepCount;
		internal static string pendingLevel;

		static float fixedAccumulator;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			time = deltaTime = fixedAccumulator = 0;
			timeScale = 1;
			frameCount = fixedStepCount = 0;
			pendingLevel = null;
		}

		internal static IEnumerable<Component> Components()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed) yield return c;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (Component c in Components())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) yield return mb;
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static Type TypeNamed(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
			types[name] = found;
			return found;
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			StandIn.Host.Exceptions.Add(e);
			Debug.LogError(e);
		}

		// Calls a script message if the script has it; a Start that is a coroutine runs as one.
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		internal static void Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, arg);
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (mb.gameObject.activeInHierarchy != nowActive) continue;
				if (nowActive && !mb.awoken) Added(mb);
				else if (mb.enabled) Call(mb, nowActive ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				Report(e);
				co.done = true;
				return;
			}
			co.waitingFor = co.routine.Current;
			co.steppedFrame = frameCount;
			co.steppedFixed = fixedStepCount;
			WaitForSeconds w = co.waitingFor as WaitForSeconds;
			if (w != null) co.resumeAt = time + w.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && co.methodName == name) co.done = true;
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				// Only destruction ends an owner's coroutines here, whereas in Unity deactivating
				// the owner's object stops them too.
				if (!co.done && co.owner.destroyed) co.done = true;
				if (!co.done && ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static bool ReadyThisFrame(Coroutine co)
		{
			object w = co.waitingFor;
			if (co.steppedFrame == frameCount) return false;
			if (w is WaitForSeconds) return time >= co.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame);
		}

		// ---- destroying ----

		internal static void Destroy(Object obj)
		{
			if (obj == null || toDestroy.Contains(obj)) return;
			toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>();
				foreach (MonoBehaviour mb in scripts)
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
				foreach (MonoBehaviour mb in scripts) if (mb.awoken) Call(mb, "OnDestroy", null);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		// ---- instantiating ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was = buildingAsset;
			buildingAsset = true;
			GameObject clone;
			try { clone = CloneTree(source, map); }
			finally { buildingAsset = was; }
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			List<GameObject> made = new List<GameObject>();
			foreach (Object o in map.Values) if (o is GameObject) made.Add((GameObject)o);
			foreach (GameObject go in made) { go.asset = false; objects.Add(go); }
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray()) if (!c.destroyed) Added(c);
			return comp != null ? map[comp] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelf = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.parentField = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		// Scripts copy their public fields (what the engine serializes); engine parts copy all state.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool script = t.Assembly != typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Private script fields are skipped here even when marked SerializeField,
					// which Unity would copy.
					if (script && !f.IsPublic) continue;
					bool keep;
					object value = Copy(f.GetValue(from), map, script, out keep);
					if (keep && !f.IsInitOnly) f.SetValue(to, value);
				}
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, bool script, out bool keep)
		{
			keep = true;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, script, out keep), i);
				keep = true;
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item, map, script, out keep));
				keep = true;
				return copy;
			}
			// Any other reference in a script field, such as a serializable class or a dictionary,
			// is left out, so the clone keeps the value its constructor gave, whereas Unity copies
			// serializable classes.
			keep = !script;
			return value;
		}

		// ---- the frame ----

		internal static void Frame(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			HostingPage.Deliver();
			RunStarts();
			fixedAccumulator += deltaTime;
			// The number of steps is not capped, so a long frame runs every fixed step it owes,
			// whereas Unity limits the time with Time.maximumDeltaTime.
			while (fixedAccumulator >= fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= fixedDeltaTime;
				fixedStepCount++;
				inFixedStep = true;
				try
				{
					foreach (MonoBehaviour mb in Running()) Call(mb, "FixedUpdate", null);
					Physics.Step(fixedDeltaTime);
					Resume(co => co.waitingFor is WaitForFixedUpdate && co.steppedFixed != fixedStepCount);
				}
				finally { inFixedStep = false; }
			}
			Physics.MouseEvents();
			RunStarts();
			foreach (MonoBehaviour mb in Running()) Call(mb, "Update", null);
			Resume(ReadyThisFrame);
			foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate", null);
			AudioSource.Advance(dt);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Running())
			{
				GUI.BeginCall();
				Call(mb, "OnGUI", null);
				GUI.EndCall();
			}
			GUI.EndFrame();
			Resume(co => co.waitingFor is WaitForEndOfFrame);
			// Destroys happen after OnGUI and the end-of-frame coroutines, whereas Unity finishes
			// them after the update loop and before rendering.
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingLevel != null) LoadLevelNow();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (Component c in Components())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Call(mb, "Start", null);
			}
		}

		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.SetLoaded(level);
			if (StandIn.Host.LevelLoader != null) StandIn.Host.LevelLoader(level);
		}
	}
}
