// Stand-in for Unity's immediate-mode GUI (IMGUI): it records what is drawn as text (UserInput.Lines) and takes
// scripted input (UserInput.Click/Type; typing into a slider drags it there, within its range); it draws no pixels. Layout options and styles are taken and not applied.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft = 3, MiddleCenter, MiddleRight }
	public enum FontStyle { Normal, Bold }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle();
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), onNormal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool stretchWidth = true;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; stretchWidth = other.stretchWidth;
			normal = S(other.normal); hover = S(other.hover); onNormal = S(other.onNormal); padding = O(other.padding);
		}
		static GUIStyleState S(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset O(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), window = new GUIStyle(), horizontalSlider = new GUIStyle(),
			horizontalSliderThumb = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUILayoutUtility
	{
		internal static Rect last = new Rect(0f, 0f, 1f, 1f);
		/// <summary>
		/// Only GUILayout.End sets this, to a rect 200 wide and 20 tall per element counted in the
		/// group just closed (three elements give 60); Unity returns the real rect of the last
		/// control drawn.
		/// </summary>
		public static Rect GetLastRect() { return last; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;
		public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }
		public static bool enabled = true;
		public static Color backgroundColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void ResetState()
		{
			enabled = true; skin = null; matrix = Matrix4x4.identity;
			backgroundColor = Color.white;
			GUILayout.groups.Clear();
		}

		// The elements, shared by GUI and GUILayout.
		static void Rec(string line) { GUILayout.Elem(); UserInput.Add(line); }
		internal static void DoLabel(string t) { GUILayout.Elem(); if (!string.IsNullOrEmpty(t)) UserInput.Add(t); }
		internal static bool DoButton(string t) { Rec("[" + t + "]"); return UserInput.Hit(t); }
		internal static bool DoRepeat(string t) { Rec("[" + t + "]"); return UserInput.RepeatHit(t); }
		internal static bool DoToggle(bool v, string t)
		{
			if (UserInput.Hit(t)) v = !v;
			Rec((v ? "[x]" : "[ ]") + (string.IsNullOrEmpty(t) ? "" : " " + t));
			return v;
		}
		internal static string DoField(string s, int max)
		{
			string r = UserInput.Typed(s);
			if (max > 0 && r != null && r.Length > max) r = r.Substring(0, max);
			Rec("<" + r + ">");
			return r;
		}
		internal static int DoGrid(int sel, string[] items)
		{
			for (int i = 0; i < items.Length; i++) if (UserInput.Hit(items[i])) sel = i;
			Rec(string.Join(" ", items.Select((s, i) => i == sel ? "*" + s + "*" : "(" + s + ")")));
			return sel;
		}
		internal static float DoSlider(float v, float left, float right)
		{
			string s = "<-- " + v.ToString("F2", CultureInfo.InvariantCulture) + " -->", t = UserInput.Typed(s);	// the user drags it to the value typed, within its range
			if (t != s) v = Mathf.Clamp(float.Parse(t, CultureInfo.InvariantCulture), left, right);
			Rec(s);
			return v;
		}
		/// <summary>
		/// The rect comes back unchanged in this stub; Unity's layout window resizes to fit its
		/// content and returns the new rect, moved as well if the user dragged it.
		/// </summary>
		internal static Rect DoWindow(int id, Rect r, WindowFunction func, string title)
		{
			Rec("== " + title + " ==");
			GUILayout.groups.Add(0);
			func(id);
			GUILayout.End();
			return r;
		}

		/// <summary>
		/// The rect is ignored in this stub and the label is only recorded in call order, while
		/// Unity draws it at that rect.
		/// </summary>
		public static void Label(Rect r, string text) { DoLabel(text); }
		public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(text); }
		public static bool Toggle(Rect r, bool value, string text) { return DoToggle(value, text); }
		/// <summary>
		/// Both do nothing in this stub, so no window ever moves; in Unity they let the user drag
		/// the window.
		/// </summary>
		public static void DragWindow() { }
		public static void DragWindow(Rect r) { }
	}

	public static class GUILayout
	{
		internal static List<int> groups = new List<int>();
		internal static void Elem() { if (groups.Count > 0) groups[groups.Count - 1]++; }
		static void Begin() { Elem(); groups.Add(0); }
		internal static void End()
		{
			int n = 0;
			if (groups.Count > 0) { n = groups[groups.Count - 1]; groups.RemoveAt(groups.Count - 1); }
			GUILayoutUtility.last = new Rect(0f, 0f, 200f, 20f * n);
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.DoLabel(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(text); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.DoRepeat(text); }
		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoRepeat(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoField(text, 0); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.DoField(text, maxLength); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.DoGrid(selected, texts); }
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) { return GUI.DoSlider(value, left, right); }
		public static float HorizontalSlider(float value, float left, float right, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.DoSlider(value, left, right); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.DoWindow(id, r, func, text); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoWindow(id, r, func, text); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Begin(); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(); }
		public static void EndVertical() { End(); }
		/// <summary>
		/// Returns the position it was given, unchanged; Unity's returns the new scroll position
		/// after the user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 pos, bool alwaysHorizontal, bool alwaysVertical, params GUILayoutOption[] options) { Begin(); return pos; }
		public static void EndScrollView() { End(); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption(); }
	}
}
