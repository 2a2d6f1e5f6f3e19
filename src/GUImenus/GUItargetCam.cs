/*
 * Draws the "Target Cam" tab window: a camera view along the leader's aim drawn by LazorCamGui,
 * camera mode and zoom controls, and then readouts chosen by the runtime type of system.Target
 * (vessel, celestial body or collider). On each WindowGUI pass, CameraGui writes the drawn view
 * size into camWidth and camHeight. GUIbutton reads those two fields, so the tab button follows
 * the last drawn camera size. Both fields start at 200 so the button has a size before the window
 * is first drawn.
 */
using UnityEngine;
using System;

namespace Brametro
{
	internal class GUItargetCam : GUItab
	{
		private Material				matShaderCurrent;
		private LazorCam				lazorCam;
		private LazorCamGui				lazorGui;
		private CameraModes				cameraMode	= CameraModes.Normal;
		private int						camHeight	= 200;
		private int						camWidth	= 200;
		
		public GUItargetCam(LazorSystem system):base(system)
		{
			// lazorGui wraps this camera, so the camera has to be built first.
			lazorCam	= new LazorCam(256, 256, 24, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB, 60, 32771);
			lazorGui	= new LazorCamGui(lazorCam);
			matShaderCurrent	= CameraFilter.normal;
		}
		
		/// <summary>
		/// Linear scan over Camera.allCameras that returns the first camera whose name matches
		/// exactly, or null when none does.
		/// </summary>
		public static Camera FindCamera(string name)
		{
			foreach(Camera c in Camera.allCameras)
			{
				if(c.name == name) return c;
			}
		
			return null;
		}
		
		public override string Name { get{return "Target Cam";} }
		
		public override string GetTabName()
		{
			return "Target Cam";
		}
		
		/// <summary>
		/// Ignores the width and height passed in and uses the last size reported by CameraGui,
		/// which is 200 by 200 until the window is first drawn.
		/// </summary>
		public override float GUIbutton( float indent, int width=200, int height=100)
		{
			return base.GUIbutton(indent, camWidth, camHeight);
		}
		
		public override void DrawGUI(string name)
		{
			GUI.skin		= Util.LazorSkin;
			windowPos		= GUILayout.Window (id, windowPos, WindowGUI, name, GUILayout.MinWidth(200));
			// A docked window keeps its position; only a floating one is clamped back onto the
			// screen.
			if(!docked) windowPos	= Util.ClampToScreen(windowPos);
		}
		
		public void OnTargetSwitch()
		{
			lazorGui.ResetOffset();
		}
		
		public override void WindowGUI(int windowID)
		{
			// Next, CameraGui renders from a point 0.4 units ahead of the leader's origin along
			// its aim, with the system's local up and reversed local forward, and returns the
			// drawn size through its out parameters.
			Header();
			// Camera
			lazorGui.CameraGui( cameraMode, out camWidth, out camHeight, system.Leader.GetAim(), system.Leader.GetOrigin() + system.Leader.GetAim()*0.4f, system.LocalUp, -system.LocalForward, system.Target);
			GUILayout.Space(5);
			// The grid index is cast straight to CameraModes, which matches only while the enum's
			// values run 0, 1, 2… in declaration order.
			cameraMode				= (CameraModes)GUILayout.SelectionGrid((int)cameraMode, Enum.GetNames(typeof(CameraModes)), 2);
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Zoom");
			// Zoom lives in lazorGui and is rewritten every pass, range 0 to 12.
			lazorGui.sliderZoom			= GUILayout.HorizontalSlider(lazorGui.sliderZoom, 0, 12);
			GUILayout.EndHorizontal();
			
			// Orbit
			if(system.Target != null)
			{
				// The type checks are separate ifs; each draws its own block under a highlighted
				// name between green arrows.
				if(system.Target is Vessel)
				{
					Vessel v	= (Vessel)system.Target;
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal(Util.Parameters_highlight);
					GUILayout.Label("► ",		Util.StdLabelSmallCustom(Color.green));
					GUILayout.Label(v.vesselName,		Util.StdLabelSmallCustom(Color.white));
					GUILayout.Label(" ◄",		Util.StdLabelSmallCustom(Color.green));
					GUILayout.EndHorizontal();
					system.VIT.Draw(system.VIT.param_Distance);
					system.VIT.Draw(system.VIT.param_MissionTime);
					system.VIT.Draw(system.VIT.param_Crew);
					system.VIT.Draw(system.VIT.param_Situation);
					system.VIT.Draw(system.VIT.param_SoI);
					system.VIT.Draw(system.VIT.param_Altitude);
					system.VIT.Draw(system.VIT.param_OrbitSpeed);
					system.VIT.Draw(system.VIT.param_CurrentStage);
					system.VIT.Draw(system.VIT.param_Pressure);
					system.VIT.Draw(system.VIT.param_Apoapsis);
					system.VIT.Draw(system.VIT.param_TimeToApoapsis);
					system.VIT.Draw(system.VIT.param_Periapsis);
					system.VIT.Draw(system.VIT.param_TimeToPeriapsis);
					system.VIT.Draw(system.VIT.param_Period);
					system.VIT.Draw(system.VIT.param_Eccentricity);
					system.VIT.Draw(system.VIT.param_Inclination);
					GUILayout.EndVertical();
				}
				if(system.Target is CelestialBody)
				{
					CelestialBody targetBody	= (CelestialBody)system.Target;
					// VIT.lp.cb is set to this body ahead of every param_CB_ row below.
					system.VIT.lp.cb	= targetBody;
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal(Util.Parameters_highlight);
					GUILayout.Label("► ",			Util.StdLabelSmallCustom(Color.green));
					GUILayout.Label(targetBody.theName,		Util.StdLabelSmallCustom(Color.white));
					GUILayout.Label(" ◄",			Util.StdLabelSmallCustom(Color.green));
					GUILayout.EndHorizontal();
					system.VIT.Draw(system.VIT.param_CB_Distance);
					system.VIT.Draw(system.VIT.param_CB_Radius);
					system.VIT.Draw(system.VIT.param_CB_Mass);
					system.VIT.Draw(system.VIT.param_CB_GravParam);
					system.VIT.Draw(system.VIT.param_CB_ASLGee);
					system.VIT.Draw(system.VIT.param_CB_HasAtmosphere);
					// Atmosphere rows appear only for bodies with an atmosphere; the body named
					// "the Sun" has none but still gets its sea-level pressure row.
					if(targetBody.atmosphere)
					{
						system.VIT.Draw(system.VIT.param_CB_AtmosAlt);
						system.VIT.Draw(system.VIT.param_CB_ASLPressure);
						system.VIT.Draw(system.VIT.param_CB_ASLDensity);
					}
					else if(targetBody.theName == "the Sun")
					{
						system.VIT.Draw(system.VIT.param_CB_ASLPressure);
					}
					system.VIT.Draw(system.VIT.param_CB_ASLTemperature);
					system.VIT.Draw(system.VIT.param_CB_HasOxygen);
					system.VIT.Draw(system.VIT.param_CB_HasOcean);
					system.VIT.Draw(system.VIT.param_CB_IsTidallyLocked);
					system.VIT.Draw(system.VIT.param_CB_IsRotating);
					if(targetBody.rotates)
					{
						system.VIT.Draw(system.VIT.param_CB_RotationPeriod);
						system.VIT.Draw(system.VIT.param_CB_IsRotatingInverse);
					}
					// Orbit and anomaly rows are skipped for the body named "the Sun".
					if(targetBody.theName != "the Sun")
					{
						system.VIT.Draw(system.VIT.param_CB_OrbitPeriod);
						system.VIT.Draw(system.VIT.param_CB_OrbitVelocity);
						system.VIT.Draw(system.VIT.param_CB_OrbitEccentricity);
						system.VIT.Draw(system.VIT.param_CB_OrbitInclination);
						system.VIT.Draw(system.VIT.param_CB_MeanAnomaly);
						system.VIT.Draw(system.VIT.param_CB_EccentricAnomaly);
						system.VIT.Draw(system.VIT.param_CB_TrueAnomaly);
					}
					GUILayout.EndVertical();
				}
				if(system.Target is Collider || system.Target is BoxCollider || system.Target is MeshCollider)
				{
					Collider target = (Collider)system.Target;
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal(Util.Parameters_highlight);
					GUILayout.Label("► ",			Util.StdLabelSmallCustom(Color.green));
					GUILayout.Label(target.name,		Util.StdLabelSmallCustom(Color.white));
					GUILayout.Label(" ◄",			Util.StdLabelSmallCustom(Color.green));
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal(Util.Parameters_normal);
					// World-space distance from the collider's transform to the vessel's
					// transform.
					Util.DistanceFormatted((double)(target.transform.position - system.vessel.transform.position).magnitude, Color.green, "Distance: ");
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
			}
			
			Footer();
		}
		
		/// <summary>
		/// Both pass the fixed key "GUItargetCam" to the two-argument overloads.
		/// </summary>
		public void onFlightStateLoad(System.Collections.Generic.Dictionary<string, KSPParseable> parsedData){ onFlightStateLoad(parsedData, "GUItargetCam"); }
		public void onFlightStateSave(System.Collections.Generic.Dictionary<string, KSPParseable> partDataCollection){ onFlightStateSave(partDataCollection, "GUItargetCam"); }
	}
}
