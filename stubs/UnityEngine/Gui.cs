// Stand-in for Unity's immediate-mode GUI (IMGUI): it records what is drawn as text (UserInput.Lines) and takes
// scripted input (UserInput.Click/Type; typing into a slider drags it there); it draws no pixels. Layout options and styles are held, not applied.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum TextClipping { Overflow, Clip }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle { name = "none" };
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(),
			onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public object font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
		public float fixedWidth, fixedHeight;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; clipping = other.clipping; imagePosition = other.imagePosition;
			contentOffset = other.contentOffset;
			normal = S(other.normal); hover = S(other.hover); active = S(other.active); focused = S(other.focused);
			onNormal = S(other.onNormal); onHover = S(other.onHover); onActive = S(other.onActive); onFocused = S(other.onFocused);
			border = O(other.border); margin = O(other.margin); padding = O(other.padding); overflow = O(other.overflow);
		}
		static GUIStyleState S(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset O(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
		public Vector2 CalcSize(GUIContent content) { return new Vector2(7f * (content.text ?? "").Length + padding.horizontal, 20f); }
		public float CalcHeight(GUIContent content, float width) { return 20f; }
	}

	public class GUISkin : Object
	{
		public object font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" },
			toggle = new GUIStyle { name = "toggle" }, window = new GUIStyle { name = "window" }, textField = new GUIStyle { name = "textfield" },
			textArea = new GUIStyle { name = "textarea" }, horizontalSlider = new GUIStyle { name = "horizontalslider" },
			horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" }, verticalSlider = new GUIStyle { name = "verticalslider" },
			verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" }, horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" },
			horizontalScrollbarThumb = new GUIStyle { name = "horizontalscrollbarthumb" }, verticalScrollbar = new GUIStyle { name = "verticalscrollbar" },
			verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" }, scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUIContent
	{
		public static GUIContent none = new GUIContent("");
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public sealed class GUILayoutOption
	{
		public readonly string type;
		public readonly object value;
		internal GUILayoutOption(string type, object value) { this.type = type; this.value = value; }
	}

	public static class GUIUtility
	{
		public static int hotControl, keyboardControl;
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
		public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
	}

	public static class GUILayoutUtility
	{
		internal static Rect last = new Rect(0f, 0f, 1f, 1f);
		public static Rect GetLastRect() { return last; }
		public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { GUILayout.Elem(); return last = new Rect(0f, 0f, width, height); }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;
		public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }
		public static bool enabled = true, changed;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static string tooltip = "";
		static string nextName, focused = "";

		internal static void ResetState()
		{
			enabled = true; changed = false; skin = null; matrix = Matrix4x4.identity; depth = 0;
			color = backgroundColor = contentColor = Color.white;
			GUILayout.groups.Clear();
		}

		// The elements, shared by GUI and GUILayout.
		static void Rec(string line) { GUILayout.Elem(); UserInput.Add(line); }
		internal static void DoLabel(string t) { GUILayout.Elem(); if (!string.IsNullOrEmpty(t)) UserInput.Add(t); }
		internal static void DoBox(string t) { Rec("|" + t + "|"); }
		internal static bool DoButton(string t) { Rec("[" + t + "]"); return UserInput.Hit(t); }
		internal static bool DoRepeat(string t) { Rec("[" + t + "]"); return UserInput.RepeatHit(t); }
		internal static bool DoToggle(bool v, string t)
		{
			if (UserInput.Hit(t)) { v = !v; changed = true; }
			Rec((v ? "[x]" : "[ ]") + (string.IsNullOrEmpty(t) ? "" : " " + t));
			return v;
		}
		internal static string DoField(string s, int max)
		{
			string r = UserInput.Typed(s);
			if (max > 0 && r != null && r.Length > max) r = r.Substring(0, max);
			if (r != s) changed = true;
			Rec("<" + r + ">");
			return r;
		}
		internal static int DoGrid(int sel, string[] items)
		{
			for (int i = 0; i < items.Length; i++) if (UserInput.Hit(items[i])) { sel = i; changed = true; }
			Rec(string.Join(" ", items.Select((s, i) => i == sel ? "*" + s + "*" : "(" + s + ")")));
			return sel;
		}
		internal static float DoSlider(float v)
		{
			string s = "<-- " + v.ToString("F2", CultureInfo.InvariantCulture) + " -->", t = UserInput.Typed(s);	// the user drags it to the value typed
			if (t != s) { changed = true; v = float.Parse(t, CultureInfo.InvariantCulture); }
			Rec(s);
			return v;
		}
		internal static Rect DoWindow(int id, Rect r, WindowFunction func, string title)
		{
			Rec("== " + title + " ==");
			GUILayout.groups.Add(0);
			func(id);
			GUILayout.End();
			return r;
		}

		public static void Label(Rect r, string text) { DoLabel(text); }
		public static void Label(Rect r, string text, GUIStyle style) { DoLabel(text); }
		public static void Box(Rect r, string text) { DoBox(text); }
		public static void Box(Rect r, string text, GUIStyle style) { DoBox(text); }
		public static bool Button(Rect r, string text) { return DoButton(text); }
		public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(text); }
		public static bool RepeatButton(Rect r, string text) { return DoRepeat(text); }
		public static bool RepeatButton(Rect r, string text, GUIStyle style) { return DoRepeat(text); }
		public static bool Toggle(Rect r, bool value, string text) { return DoToggle(value, text); }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return DoToggle(value, text); }
		public static string TextField(Rect r, string text) { return DoField(text, 0); }
		public static string TextField(Rect r, string text, int maxLength) { return DoField(text, maxLength); }
		public static float HorizontalSlider(Rect r, float value, float left, float right) { return DoSlider(value); }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { }
		public static Rect Window(int id, Rect r, WindowFunction func, string text) { return DoWindow(id, r, func, text); }
		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, r, func, text); }
		public static void DragWindow() { }
		public static void DragWindow(Rect r) { }
		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focused = name ?? ""; }
		public static string GetNameOfFocusedControl() { return focused; }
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
		public static void Box(string text, params GUILayoutOption[] options) { GUI.DoBox(text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoBox(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(text); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.DoRepeat(text); }
		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoRepeat(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoField(text, 0); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.DoField(text, maxLength); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField(text, 0); }
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField(text, maxLength); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.DoField(text, 0); }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField(text, 0); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.DoGrid(selected, texts); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoGrid(selected, texts); }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.DoGrid(selected, texts); }
		public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoGrid(selected, texts); }
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) { return GUI.DoSlider(value); }
		public static float HorizontalSlider(float value, float left, float right, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.DoSlider(value); }
		public static float VerticalSlider(float value, float top, float bottom, params GUILayoutOption[] options) { return GUI.DoSlider(value); }
		public static float VerticalSlider(float value, float top, float bottom, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.DoSlider(value); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.DoWindow(id, r, func, text); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoWindow(id, r, func, text); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Begin(); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(); }
		public static void EndVertical() { End(); }
		public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] options) { Begin(); return pos; }
		public static Vector2 BeginScrollView(Vector2 pos, GUIStyle style, params GUILayoutOption[] options) { Begin(); return pos; }
		public static Vector2 BeginScrollView(Vector2 pos, bool alwaysHorizontal, bool alwaysVertical, params GUILayoutOption[] options) { Begin(); return pos; }
		public static void EndScrollView() { End(); }
		public static void BeginArea(Rect r) { Begin(); }
		public static void BeginArea(Rect r, GUIStyle style) { Begin(); }
		public static void EndArea() { End(); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption("Width", w); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption("Height", h); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption("MinWidth", w); }
		public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption("MaxWidth", w); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption("MinHeight", h); }
		public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption("MaxHeight", h); }
		public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption("ExpandWidth", e); }
		public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption("ExpandHeight", e); }
	}
}
