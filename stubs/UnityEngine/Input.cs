// Stand-in for Unity's IMGUI input side: Input, Event, Screen and the scripted user (UserInput). It records what the
// GUI draws as text and takes scripted input; it draws no pixels and reads no real keyboard or mouse.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public Vector2 mousePosition, delta;
		public int button, clickCount;
		public KeyCode keyCode;
		public void Use() { type = EventType.Used; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return UserInput.mouse; } }
		public static bool GetKey(KeyCode k) { return UserInput.held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return UserInput.down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return UserInput.up.Contains(k); }
		public static bool GetKey(string k) { return GetKey(Code(k)); }
		public static bool GetKeyDown(string k) { return GetKeyDown(Code(k)); }
		public static bool GetKeyUp(string k) { return GetKeyUp(Code(k)); }
		public static bool GetMouseButton(int b) { return UserInput.mHeld.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return UserInput.mDown.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return UserInput.mUp.Contains(b); }
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? UserInput.wheel : 0f; }

		// Unity's key names: "1", "a", "[1]" (keypad), "up", "left shift", "space", "return", "f1"...
		static KeyCode Code(string s)
		{
			s = s.ToLowerInvariant();
			if (s.Length == 1 && s[0] >= '0' && s[0] <= '9') return KeyCode.Alpha0 + (s[0] - '0');
			if (s.Length == 1 && s[0] >= 'a' && s[0] <= 'z') return KeyCode.A + (s[0] - 'a');
			if (s.Length == 3 && s[0] == '[' && char.IsDigit(s[1])) return KeyCode.Keypad0 + (s[1] - '0');
			switch (s)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode k;
			return Enum.TryParse(s.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
	}

	// The scripted user and the record of what the last Repaint pass drew. Player.Frame calls BeginPass(Layout), the
	// OnGUIs, BeginPass(Repaint), the OnGUIs again, then EndFrame().
	public static class UserInput
	{
		public static List<string> Lines = new List<string>();

		class Req { public bool type; public string shown, text; public int nth; }
		static List<Req> queued = new List<Req>(), active = new List<Req>();
		static Dictionary<string, int> clicks = new Dictionary<string, int>(), fields = new Dictionary<string, int>();
		static bool repaint;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static HashSet<int> mHeld = new HashSet<int>(), mDown = new HashSet<int>(), mUp = new HashSet<int>();
		internal static float wheel;
		internal static Vector3 mouse;

		public static void Click(string text, int nth = 1) { queued.Add(new Req { text = text, nth = nth }); }
		public static void Type(string shown, string text, int nth = 1) { queued.Add(new Req { type = true, shown = shown, text = text, nth = nth }); }
		public static void Hold(KeyCode k) { if (held.Add(k)) down.Add(k); }
		public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void MouseAt(float x, float y) { mouse = new Vector3(x, y, 0f); }
		public static void MouseButton(int b, bool isDown)
		{
			if (isDown) { if (mHeld.Add(b)) mDown.Add(b); }
			else if (mHeld.Remove(b)) mUp.Add(b);
		}
		public static void Wheel(float delta) { wheel = delta; }

		public static void Reset()
		{
			queued.Clear(); active.Clear(); Lines.Clear(); held.Clear(); down.Clear(); up.Clear();
			mHeld.Clear(); mDown.Clear(); mUp.Clear(); wheel = 0f; mouse = Vector3.zero; Event.current = new Event();
		}

		public static void BeginPass(EventType t)
		{
			repaint = t == EventType.Repaint;
			if (repaint) Lines.Clear();
			else { active.AddRange(queued); queued.Clear(); }
			clicks.Clear(); fields.Clear();
			GUI.ResetState();
			Event e = Event.current = new Event { type = t, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y), delta = new Vector2(0f, -wheel) };
			if (t == EventType.Layout && mDown.Count > 0) { e.type = EventType.MouseDown; e.button = mDown.First(); e.clickCount = 1; }
		}

		public static void EndFrame()
		{
			foreach (Req r in active)
				Console.WriteLine(r.type ? "[UserInput] no text field shows: " + r.shown : "[UserInput] nothing to click: " + r.text);
			active.Clear(); pressed.Clear(); down.Clear(); up.Clear(); mDown.Clear(); mUp.Clear(); wheel = 0f;
			Event.current = new Event { mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
		}

		// One line of the record (Repaint pass only); disabled elements get " (off)".
		internal static void Add(string line) { if (repaint) Lines.Add(GUI.enabled ? line : line + " (off)"); }

		// Called for every clickable element drawn; true when it is the one the user clicks (once, not in Repaint).
		internal static bool Hit(string text)
		{
			return Match(clicks, text ?? "", false) != null;
		}

		// A held RepeatButton is true in both passes of the frame it is clicked, as Unity's is while held.
		static HashSet<string> pressed = new HashSet<string>();
		internal static bool RepeatHit(string text)
		{
			text = text ?? "";
			if (!repaint) { bool hit = Hit(text); if (hit) pressed.Add(text + "#" + clicks[text]); return hit; }
			int n;
			clicks[text] = n = (clicks.TryGetValue(text, out n) ? n : 0) + 1;
			return pressed.Contains(text + "#" + n);
		}

		internal static string Typed(string shown)
		{
			Req r = Match(fields, shown ?? "", true);
			return r == null ? shown : r.text;
		}

		static Req Match(Dictionary<string, int> count, string key, bool type)
		{
			if (repaint) return null;
			int n;
			count[key] = n = (count.TryGetValue(key, out n) ? n : 0) + 1;
			if (!GUI.enabled) return null;
			Req r = active.Find(q => q.type == type && (type ? q.shown : q.text) == key && q.nth == n);
			if (r != null) active.Remove(r);
			return r;
		}
	}
}
