// Stand-in for Unity's IMGUI input side: Input, Event, Screen and the scripted user (UserInput). It records what the
// GUI draws as text and takes scripted input; it draws no pixels and reads no real keyboard or mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		CapsLock = 301, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public enum EventType { MouseDown = 0, Repaint = 7, Layout = 8 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public Vector2 mousePosition;
		public int clickCount;
	}

	public static class Screen
	{
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return UserInput.mouse; } }
		public static bool GetKey(KeyCode k) { return UserInput.held.Contains(k); }
		public static bool GetMouseButton(int b) { return UserInput.mHeld.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return UserInput.mDown.Contains(b); }
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? UserInput.wheel : 0f; }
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
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<int> mHeld = new HashSet<int>(), mDown = new HashSet<int>();
		internal static float wheel;
		internal static Vector3 mouse;

		public static void Click(string text, int nth = 1) { queued.Add(new Req { text = text, nth = nth }); }
		public static void Type(string shown, string text, int nth = 1) { queued.Add(new Req { type = true, shown = shown, text = text, nth = nth }); }
		public static void Hold(KeyCode k) { held.Add(k); }
		public static void Release(KeyCode k) { held.Remove(k); }
		public static void MouseAt(float x, float y) { mouse = new Vector3(x, y, 0f); }
		public static void MouseButton(int b, bool isDown)
		{
			if (isDown) { if (mHeld.Add(b)) mDown.Add(b); }
			else mHeld.Remove(b);
		}
		public static void Wheel(float delta) { wheel = delta; }

		public static void Reset()
		{
			queued.Clear(); active.Clear(); Lines.Clear(); held.Clear();
			mHeld.Clear(); mDown.Clear(); wheel = 0f; mouse = Vector3.zero; Event.current = new Event();
		}

		public static void BeginPass(EventType t)
		{
			repaint = t == EventType.Repaint;
			if (repaint) Lines.Clear();
			else { active.AddRange(queued); queued.Clear(); }
			clicks.Clear(); fields.Clear();
			GUI.ResetState();
			Event e = Event.current = new Event { type = t, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
			if (t == EventType.Layout && mDown.Count > 0) { e.type = EventType.MouseDown; e.clickCount = 1; }
		}

		public static void EndFrame()
		{
			foreach (Req r in active)
				Console.WriteLine(r.type ? "[UserInput] no text field shows: " + r.shown : "[UserInput] nothing to click: " + r.text);
			active.Clear(); pressed.Clear(); mDown.Clear(); wheel = 0f;
			Event.current = new Event { mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
		}

		// One line of the record (Repaint pass only); disabled elements get " (off)".
		internal static void Add(string line) { if (repaint) Lines.Add(GUI.enabled ? line : line + " (off)"); }

		// Called for every clickable element drawn; true when it is the one the user clicks (once, not in Repaint).
		internal static bool Hit(string text)
		{
			return Match(clicks, text ?? "", false) != null;
		}

		// A held RepeatButton is true once in the frame it is clicked, in the Repaint pass, as Unity's is while held.
		static HashSet<string> pressed = new HashSet<string>();
		internal static bool RepeatHit(string text)
		{
			text = text ?? "";
			if (!repaint) { if (Hit(text)) pressed.Add(text + "#" + clicks[text]); return false; }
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
