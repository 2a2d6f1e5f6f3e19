/*
 * Holds shared GUI styles and small helpers: one-pixel colour textures, window clamping, distance
 * and angle text, rect save and load through KSPParseable, and vector and great-circle geometry.
 * The static styles are built once, in declaration order, from LazorSkin, so that skin must be
 * declared first. Angles go in and come out in degrees, and each method converts to radians
 * internally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	static class Util
	{
		/// <summary>
		/// Every style below copies from this fresh default skin. Static fields initialize in
		/// textual order, so this field must stay first.
		/// </summary>
		public static GUISkin LazorSkin = new GUISkin();
		public static GUIStyle Space_Compact = Style(0);
		public static GUIStyle Space_Formatted = Style(4);
		public static GUIStyle Window_border = new GUIStyle(LazorSkin.window);
		public static GUIStyle Button_Toggle = new GUIStyle(LazorSkin.button);
		public static GUIStyle Button_bold = Bold(new GUIStyle(LazorSkin.button));
		public static GUIStyle Button_header_minimize = new GUIStyle(LazorSkin.button);
		public static GUIStyle Buttons_arrows_mainPanel = new GUIStyle(LazorSkin.button);
		public static GUIStyle Button_color_white = ColorButton(Color.white);
		public static GUIStyle Button_color_red = ColorButton(Color.red);
		public static GUIStyle Button_color_green = ColorButton(Color.green);
		public static GUIStyle Button_color_blue = ColorButton(Color.blue);
		public static GUIStyle Button_color_yellow = ColorButton(Color.yellow);
		public static GUIStyle Button_color_magenta = ColorButton(Color.magenta);
		public static GUIStyle Divider = Background(new Color(0.3f, 0.3f, 0.3f, 0.9f));
		public static GUIStyle Divider_gray = Background(new Color(0.2f, 0.2f, 0.2f, 0.9f));
		public static GUIStyle Divider_gray_button = new GUIStyle(LazorSkin.button);
		public static GUIStyle LabelBold = Bold(new GUIStyle(LazorSkin.label));
		public static GUIStyle ListItemBG_compact = Background(new Color(0.1f, 0.1f, 0.1f, 0.9f));
		public static GUIStyle ListItem_std = Label(12, Color.white, Color.yellow, new Color(0.1f, 0.1f, 0.1f, 0.9f));
		public static GUIStyle Parameters_highlight = Background(new Color(0.2f, 0.2f, 0.2f, 0.9f));
		public static GUIStyle Parameters_normal = Background(new Color(0.1f, 0.1f, 0.1f, 0.9f));
		public static GUIStyle Slider_balance = new GUIStyle(LazorSkin.horizontalSlider);
		public static GUIStyle Slider_balance_button = new GUIStyle(LazorSkin.horizontalSliderThumb);

		static GUIStyle Style(int padding)
		{
			GUIStyle s = new GUIStyle();
			s.padding = new RectOffset(padding, padding, padding, padding);
			return s;
		}

		static GUIStyle Bold(GUIStyle s)
		{
			s.fontStyle = FontStyle.Bold;
			return s;
		}

		static GUIStyle Background(Color c)
		{
			GUIStyle s = new GUIStyle();
			s.normal.background = getTexture(c);
			return s;
		}

		static GUIStyle ColorButton(Color c)
		{
			GUIStyle s = new GUIStyle(LazorSkin.button);
			s.normal.background = getTexture(c);
			// The on (toggled) state shows the same colour moved halfway to white, so toggled
			// buttons stand out.
			s.onNormal.background = LightTexture(getTexture(c), 0.5f);
			return s;
		}

		public static GUIStyle StdLabelSmallCustom(Color c, TextAnchor anchor = TextAnchor.MiddleLeft)
		{
			GUIStyle s = new GUIStyle(LazorSkin.label);
			s.fontSize = 11;
			s.normal.textColor = c;
			s.alignment = anchor;
			return s;
		}

		public static GUIStyle Label(int size, Color text, Color hover, Color background)
		{
			GUIStyle s = new GUIStyle(LazorSkin.label);
			s.fontSize = size;
			s.normal.textColor = text;
			s.hover.textColor = hover;
			s.normal.background = getTexture(background);
			return s;
		}

		/// <summary>
		/// Builds a single-pixel texture of the colour for use as a flat style background; Apply
		/// uploads the pixel.
		/// </summary>
		public static Texture2D getTexture(Color c)
		{
			Texture2D t = new Texture2D(1, 1);
			t.SetPixel(0, 0, c);
			t.Apply();
			return t;
		}

		// The texture with every pixel moved towards white by f.
		public static Texture2D LightTexture(Texture2D tex, float f)
		{
			Texture2D t = new Texture2D(tex.width, tex.height);
			for (int x = 0; x < tex.width; x++)
				for (int y = 0; y < tex.height; y++)
					t.SetPixel(x, y, Color.Lerp(tex.GetPixel(x, y), Color.white, f));
			t.Apply();
			return t;
		}

		public static Texture2D LoadTexture(int width, int height, string file)
		{
			Texture2D t = new Texture2D(width, height);
			t.LoadImage(KSP.IO.File.ReadAllBytes<LazorSystem>(file));
			return t;
		}

		public static Rect ClampToScreen(Rect r)
		{
			// Bounds the corner so the whole rect stays on screen; width and height are unchanged.
			r.x = Mathf.Clamp(r.x, 0, Screen.width - r.width);
			r.y = Mathf.Clamp(r.y, 0, Screen.height - r.height);
			return r;
		}

		public static string DistanceText(double m)
		{
			// The thresholds test the absolute value, so the sign is kept: 999.4 gives "999 m",
			// 1500 gives "1.50 km" and -2500000 gives "-2.50 Mm".
			if (Math.Abs(m) < 1000) return m.ToString("f0") + " m";
			if (Math.Abs(m) < 1000000) return (m / 1000).ToString("f2") + " km";
			return (m / 1000000).ToString("f2") + " Mm";
		}

		public static void DistanceFormatted(double m, Color c, string prefix)
		{
			GUILayout.Label(prefix, StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.Label(DistanceText(m), StdLabelSmallCustom(c));
		}

		public static void LoadKSPParseableRect(Dictionary<string, KSPParseable> data, string key, ref Rect r)
		{
			if (data == null || !data.ContainsKey(key)) return;
			// Reads the "x#y#w#h" text that SaveKSPParseableRect writes; with no data or no such
			// key, r keeps its value.
			string[] v = data[key].value.Split('#');
			r = new Rect(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2]), float.Parse(v[3]));
		}

		public static void SaveKSPParseableRect(Dictionary<string, KSPParseable> data, string key, Rect r)
		{
			// Dictionary.Add throws if the key is already present, so each key can be saved only
			// once per dictionary.
			data.Add(key, new KSPParseable(r.x + "#" + r.y + "#" + r.width + "#" + r.height, KSPParseable.Type.VALUE));
		}

		public static void GUIButton_BeamAboard(LazorSystem system, Vessel eva)
		{
			if (GUILayout.Button("Beam aboard"))
				(eva.rootPart.Modules["KerbalEVA"] as KerbalEVA).BoardPart(system);
		}

		// 0..360 to -180..180
		public static float TwoPiToSignedAngle(float a)
		{
			// For example, 270 gives -90, while 180 itself stays 180.
			return a > 180f ? a - 360f : a;
		}

		// Signed angle from a to b, both projected on the plane of the normal.
		public static float AngleAroundNormal(Vector3 a, Vector3 b, Vector3 normal)
		{
			// Removing the normal's component from both vectors measures the turn only within that
			// plane.
			return AngleSigned(Vector3.Exclude(normal, a), Vector3.Exclude(normal, b), normal);
		}

		public static float AngleSigned(Vector3 a, Vector3 b, Vector3 normal)
		{
			// Gives an angle in -180..180 whose sign follows the normal. For example, a = (1,0,0),
			// b = (0,0,1) and normal = (0,1,0) give a×b = (0,-1,0), so the result is -90.
			return Mathf.Atan2(Vector3.Dot(normal, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
		}

		public static double NormalizeAngle(double a)
		{
			// Adding 360 lifts C#'s negative remainder into range: -90 gives 270, and 725 gives 5.
			return ((a % 360) + 360) % 360;
		}

		public static double GreatCircleBearing(double lat1, double lon1, double lat2, double lon2)
		{
			// Gives the initial bearing from point 1 to point 2, in degrees clockwise from north,
			// mapped into 0..360.
			double f1 = lat1 * Mathf.Deg2Rad, f2 = lat2 * Mathf.Deg2Rad, dl = (lon2 - lon1) * Mathf.Deg2Rad;
			double y = Math.Sin(dl) * Math.Cos(f2);
			double x = Math.Cos(f1) * Math.Sin(f2) - Math.Sin(f1) * Math.Cos(f2) * Math.Cos(dl);
			return NormalizeAngle(Math.Atan2(y, x) * Mathf.Rad2Deg);
		}

		// Haversine
		public static double GreatCircleDistance(double lat1, double lon1, double lat2, double lon2, double radius)
		{
			double df = (lat2 - lat1) * Mathf.Deg2Rad, dl = (lon2 - lon1) * Mathf.Deg2Rad;
			double a = Math.Sin(df / 2) * Math.Sin(df / 2)
				+ Math.Cos(lat1 * Mathf.Deg2Rad) * Math.Cos(lat2 * Mathf.Deg2Rad) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
			// The central angle times the radius, in the radius's units. For example, two equator
			// points 90 degrees apart give a = 0.5, an angle of π/2, and a distance of radius·π/2.
			return radius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
		}

		public static string DegToSex(double d)
		{
			d = Math.Abs(d);
			// For example, 12.5125 gives 12 degrees. Then 0.5125 x 60 = 30.75, so 30 minutes, and
			// 0.0125 x 3600 = 45 seconds, giving 12° 30' 45". Abs drops the sign.
			int deg = (int)d;
			int min = (int)((d - deg) * 60);
			double sec = (d - deg - min / 60d) * 3600;
			return deg + "° " + min + "' " + sec.ToString("f0") + "\"";
		}

		// Angles of dir off the transform's up, in its frame: pitch towards its forward (turned by x), yaw towards its right (turned by z).
		public static void PitchYawAngle(Transform t, Vector3 dir, out float pitch, out float yaw)
		{
			Vector3 local = t.InverseTransformDirection(dir);
			// Both angles are measured against local up. A local direction of (0,1,1) gives pitch
			// 45 and yaw 0, and (1,1,0) gives yaw 45.
			pitch = Mathf.Atan2(local.z, local.y) * Mathf.Rad2Deg;
			yaw = Mathf.Atan2(local.x, local.y) * Mathf.Rad2Deg;
		}

		public static bool CloseEnough(double a, double b, double percent)
		{
			// The tolerance is a percentage of b, not of a. With a = 102, b = 100 and percent 5,
			// the allowed gap is 5, so the result is true; with b = 0, only a = 0 passes.
			return Math.Abs(a - b) <= Math.Abs(b) * percent / 100d;
		}
	}
}
