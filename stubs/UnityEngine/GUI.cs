/*
 * Stand-in for the Unity engine (not the engine itself): the immediate-mode GUI. Nothing is drawn;
 * each control is recorded with its rect on screen so the host can read the screen, and a click the
 * host makes (at a point, or on a named button) makes the Button under it return true once.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), focused = new GUIStyleState();

		/// <summary>
		/// Any style name gives a new, empty style in this stub and the name is ignored, unlike
		/// Unity, which looks the name up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string styleName) { return new GUIStyle(); }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), box = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;
		internal string tooltip;

		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public sealed class GUILayoutOption
	{
		internal float? width, height;
	}

	public static class GUI
	{
		// One recorded control: its kind, rect on screen, text, texture name and GUI colour.
		public sealed class Drawn
		{
			public string Kind, Text, Texture;
			public Rect Rect;
			public Color Color;
			internal Rect Clip;
		}

		internal static readonly List<Drawn> drawn = new List<Drawn>();
		internal static string clickText, typedOver, typedText;
		static bool clickUsed;
		static Vector2 offset;
		static Rect clip;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();
		static readonly GUISkin defaultSkin = new GUISkin();

		public static Color color = Color.white;
		public static GUISkin skin = defaultSkin;
		/// <summary>
		/// Always the identity in this stub, and it cannot be set, unlike Unity, where GUI.matrix
		/// holds the transform applied to the GUI and can be assigned.
		/// </summary>
		public static Matrix4x4 matrix { get { return Matrix4x4.identity; } }

		internal static void BeginFrame()
		{
			drawn.Clear();
			clickUsed = false;
		}

		internal static void BeginCall()
		{
			color = Color.white;
			skin = defaultSkin;
			offset = new Vector2(0, 0);
			clip = new Rect(0, 0, Screen.width, Screen.height);
			offsets.Clear();
			clips.Clear();
			GUILayout.BeginCall();
		}

		internal static void EndFrame()
		{
			clickText = null;
			typedOver = typedText = null;
		}

		internal static Rect ToScreen(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		internal static Drawn Record(string kind, Rect local, string text, Texture texture)
		{
			Drawn d = new Drawn { Kind = kind, Rect = ToScreen(local), Text = text, Texture = texture == null ? null : texture.name, Color = color, Clip = clip };
			drawn.Add(d);
			return d;
		}

		static bool Clicked(Drawn d)
		{
			if (clickUsed || !Input.GetMouseButtonUp(0)) return false;
			Vector2 p = new Vector2(Input.mouse.x, Screen.height - Input.mouse.y);
			bool hit = clickText != null ? d.Text == clickText : d.Rect.Contains(p) && d.Clip.Contains(p);
			if (hit) clickUsed = true;
			return hit;
		}

		internal static bool ButtonAt(Rect local, string text)
		{
			return Clicked(Record("Button", local, text, null));
		}

		internal static string TextFieldAt(Rect local, string text, int maxLength)
		{
			Record("TextField", local, text, null);
			if (typedText == null || text != typedOver) return text;
			string typed = typedText.Length > maxLength ? typedText.Substring(0, maxLength) : typedText;
			typedOver = typedText = null;
			return typed;
		}

		static void Push(Vector2 by, Rect screenClip)
		{
			offsets.Push(offset);
			clips.Push(clip);
			offset = new Vector2(offset.x + by.x, offset.y + by.y);
			clip = screenClip;
		}

		static void Pop()
		{
			offset = offsets.Pop();
			clip = clips.Pop();
		}

		public static bool Button(Rect position, string text) { return ButtonAt(position, text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return ButtonAt(position, text); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return ButtonAt(position, content.text); }
		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }

		public delegate void WindowFunction(int id);

		// A window's function runs once the script's OnGUI is done, with the colour and skin it was
		// called with; a later window with the same id in that OnGUI takes the earlier one's place.
		sealed class PendingWindow
		{
			internal int id;
			internal Rect rect;
			internal WindowFunction func;
			internal Color color;
			internal GUISkin skin;
		}

		static readonly List<PendingWindow> windows = new List<PendingWindow>();

		/// <summary>
		/// The rect comes back exactly as passed in this stub, because DragWindow does nothing
		/// here, unlike Unity, where a dragged window returns its new position.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", clientRect, text, null);
			PendingWindow w = windows.Find(p => p.id == id);
			if (w == null) windows.Add(w = new PendingWindow { id = id });
			w.rect = clientRect;
			w.func = func;
			w.color = color;
			w.skin = skin;
			return clientRect;
		}

		internal static void EndCall()
		{
			foreach (PendingWindow w in windows.ToArray())
			{
				color = w.color;
				skin = w.skin;
				offset = new Vector2(0, 0);
				Push(new Vector2(w.rect.x, w.rect.y), w.rect);
				GUILayout.BeginCall();
				GUILayout.BeginGroup(new Rect(0, 0, w.rect.width, w.rect.height), false);
				try { w.func(w.id); }
				catch (Exception e) { Engine.Report(e); }
				finally { Pop(); }
			}
			windows.Clear();
		}

		/// <summary>
		/// The scroll position comes back unchanged and viewRect is ignored in this stub, unlike
		/// Unity, which returns the position as the user scrolled it.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y), ToScreen(position));
			return scrollPosition;
		}

		public static void EndScrollView() { Pop(); }

		internal static void BeginClip(Vector2 by, Rect screenClip) { Push(by, screenClip); }
		internal static void EndClip() { Pop(); }

		/// <summary>
		/// Empty in this stub, unlike Unity, which lets the user drag the window by this area.
		/// </summary>
		public static void DragWindow() { }
		/// <summary>
		/// These four do nothing in this stub, unlike Unity, where they move keyboard focus, change
		/// window order or name the next control.
		/// </summary>
		public static void FocusWindow(int windowID) { }
		public static void BringWindowToFront(int windowID) { }
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
	}

	// Automatic layout: controls stack down a vertical group or along a horizontal one.
	public static class GUILayout
	{
		sealed class Group
		{
			internal Rect area; // in the coordinates of the enclosing GUI offset
			internal bool horizontal;
			internal float used, across;
		}

		/// <summary>
		/// Sizes are fixed here: every control gets LineHeight, and in a row DefaultWidth, with
		/// Spacing between, unlike Unity, which measures each control from its content and style.
		/// </summary>
		const float Spacing = 4, LineHeight = 22, DefaultWidth = 100;
		static readonly Stack<Group> groups = new Stack<Group>();
		static readonly Stack<Rect> scrollViews = new Stack<Rect>();
		internal static readonly Dictionary<Rect, Vector2> scrollContents = new Dictionary<Rect, Vector2>();

		internal static void BeginCall()
		{
			groups.Clear();
			scrollViews.Clear();
			groups.Push(new Group { area = new Rect(0, 0, Screen.width, Screen.height) });
		}

		static Rect Next(float? width, float? height)
		{
			Group g = groups.Peek();
			float w, h;
			Rect r;
			if (g.horizontal)
			{
				w = width ?? DefaultWidth;
				h = height ?? LineHeight;
				r = new Rect(g.area.x + g.used, g.area.y, w, h);
				g.used += w + Spacing;
				g.across = Math.Max(g.across, h);
			}
			else
			{
				w = width ?? g.area.width;
				h = height ?? LineHeight;
				r = new Rect(g.area.x, g.area.y + g.used, w, h);
				g.used += h + Spacing;
				g.across = Math.Max(g.across, w);
			}
			return r;
		}

		static Rect Next(GUILayoutOption[] options)
		{
			float? w, h;
			Sizes(options, out w, out h);
			return Next(w, h);
		}

		static void Sizes(GUILayoutOption[] options, out float? w, out float? h)
		{
			w = h = null;
			foreach (GUILayoutOption o in options)
			{
				if (o.width.HasValue) w = o.width;
				if (o.height.HasValue) h = o.height;
			}
		}

		internal static void BeginGroup(Rect area, bool horizontal)
		{
			groups.Push(new Group { area = area, horizontal = horizontal });
		}

		internal static void EndGroup()
		{
			Group g = groups.Pop();
			if (groups.Count == 0) return;
			Group parent = groups.Peek();
			float height = g.horizontal ? g.across : g.used;
			float width = g.horizontal ? g.used : g.across;
			if (parent.horizontal) parent.used += width + Spacing;
			else parent.used += height + Spacing;
		}

		static void BeginNested(bool horizontal)
		{
			Group g = groups.Peek();
			Rect area = g.horizontal
				? new Rect(g.area.x + g.used, g.area.y, g.area.width - g.used, g.area.height)
				: new Rect(g.area.x, g.area.y + g.used, g.area.width, g.area.height - g.used);
			BeginGroup(area, horizontal);
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }

		public static void BeginArea(Rect screenRect) { BeginGroup(screenRect, false); }
		public static void EndArea() { groups.Pop(); }
		public static void BeginHorizontal() { BeginNested(true); }
		public static void BeginHorizontal(GUIStyle style) { BeginNested(true); }
		public static void EndHorizontal() { EndGroup(); }
		public static void BeginVertical() { BeginNested(false); }
		public static void EndVertical() { EndGroup(); }

		public static void Space(float pixels)
		{
			groups.Peek().used += pixels;
		}

		// The scroll position is kept within the content, as laid out last frame.
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			float? w, h;
			Sizes(options, out w, out h);
			Group g = groups.Peek();
			float rest = g.horizontal ? g.area.height : g.area.height - g.used;
			Rect r = Next(w, h ?? (rest > 10000 ? LineHeight * 10 : Math.Max(LineHeight, rest)));
			Rect view = GUI.ToScreen(r);
			Vector2 content;
			if (scrollContents.TryGetValue(view, out content))
				scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, content.x - r.width)), Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, content.y - r.height)));
			scrollViews.Push(view);
			GUI.BeginClip(new Vector2(r.x - scrollPosition.x, r.y - scrollPosition.y), view);
			BeginGroup(new Rect(0, 0, r.width, float.MaxValue), false);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Group g = groups.Pop();
			scrollContents[scrollViews.Pop()] = new Vector2(g.across, g.used);
			GUI.EndClip();
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.ButtonAt(Next(options), text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", Next(options), text, null); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Record("Box", Next(options), text, null); }
		public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Record("Box", Next(options), null, image); }

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.TextFieldAt(Next(options), text, maxLength);
		}

		/// <summary>
		/// The options are ignored in this stub, unlike Unity, where GUILayout.Window sizes the
		/// window to fit its contents.
		/// </summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, text);
		}
	}
}
