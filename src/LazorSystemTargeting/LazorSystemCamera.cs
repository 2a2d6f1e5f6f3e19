/*
 * A part module for a steerable camera part. It keeps an aiming device for the part's sphere and
 * shows a window with the live picture, arrow and roll buttons, a Fix toggle and a zoom slider.
 * Initialize must run first, because the window and the deadzone correction both need the aimer.
 */
using UnityEngine;

namespace Brametro
{
	class LazorSystemCamera : PartModule
	{
		public bool				on;
		public float			zoom;
		public AimingDevice		aimer;
		bool					fix;
		LazorCam				lazorCam;
		LazorCamGui				lazorGui;
		Rect					windowPos	= new Rect(300, 100, 200, 200);

		public void Initialize()
		{
			// Throws InvalidCastException unless the module sits on a PartLazorCam, whose sphere
			// and origin the aimer needs.
			PartLazorCam p	= (PartLazorCam)part;
			aimer	= new AimingDevice(part.transform, p.partSphere, part.transform.forward, p.Origin, part.transform.up, 0.1f, 1f);
			// Applies the current Fix state, so a module that is set up again keeps its fixed or
			// free setting.
			aimer.Fix(fix);
		}

		public override void OnFixedUpdate()
		{
			// The deadzone is corrected only while the camera is on.
			if(on) aimer.CorrectDeadzone();
		}

		void OnGUI()
		{
			if(aimer == null || part.vessel != FlightGlobals.ActiveVessel) return;
			windowPos	= GUILayout.Window(71000 + GetInstanceID(), windowPos, WindowGUI, "Lazor Camera");
		}

		void WindowGUI(int id)
		{
			if(on)
			{
				if(lazorCam == null)
				{
					lazorCam	= new LazorCam(256, 256, 24, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB, 60, 32771);
					lazorGui	= new LazorCamGui(lazorCam);
				}
				// The picture is drawn only while on, and its camera is created at the first such
				// draw.
				lazorGui.CameraGuiDocking(CameraFilter.normal, 190, 190, aimer.forward, ((PartLazorCam)part).Origin, aimer.up, -aimer.forward);
			}
			on	= GUILayout.Toggle(on, "On", Util.Button_Toggle);
			// Greys out every control after the On toggle while off; it is set back to true at the
			// end so later GUI is not disabled.
			GUI.enabled	= on;
			GUILayout.BeginHorizontal(Util.Space_Compact);
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical(Util.Space_Compact);
			if(GUILayout.RepeatButton("Ͼ", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.RollLeft();
			if(GUILayout.RepeatButton("◄", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.Left();
			GUILayout.EndVertical();
			GUILayout.BeginVertical(Util.Space_Compact);
			if(GUILayout.RepeatButton("▲", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.Up();
			if(GUILayout.RepeatButton("▼", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.Down();
			GUILayout.EndVertical();
			GUILayout.BeginVertical(Util.Space_Compact);
			if(GUILayout.RepeatButton("Ͽ", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.RollRight();
			if(GUILayout.RepeatButton("►", Util.Buttons_arrows_mainPanel, GUILayout.Width(21))) aimer.Right();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			bool f	= GUILayout.Toggle(fix, "Fix", Util.Button_Toggle);
			// Calls Fix only when the toggle changes, not on every repaint.
			if(f != fix) aimer.Fix(fix = f);
			zoom	= GUILayout.HorizontalSlider(zoom, 0f, 12f);
			GUI.enabled	= true;
			GUI.DragWindow();
		}

		void OnDestroy()
		{
			if(lazorCam != null) lazorCam.DestroyCams();
		}
	}
}
