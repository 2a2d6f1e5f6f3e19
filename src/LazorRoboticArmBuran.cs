/*
 * A part module that drives a robotic arm through two interfaces of the arm part. It also opens a
 * window with the arm camera's picture and the arm's own controls. Initialize must run before
 * anything else, because the fixed update and the window both do nothing while control is null.
 */
using System;
using UnityEngine;

namespace Brametro
{
	class LazorRoboticArmBuran : PartModule
	{
		[KSPField(isPersistant = true)] public Vector3 tBase;
		[KSPField(isPersistant = true)] public Vector3 tShoulder;
		[KSPField(isPersistant = true)] public Vector3 tShoulderLong;
		[KSPField(isPersistant = true)] public Vector3 tElbowLong;
		[KSPField(isPersistant = true)] public Vector3 tArmWrist;
		[KSPField(isPersistant = true)] public Vector3 tArmWristLong;

		IRoboticArmControl		control;
		IRoboticArmControlSuper	view;
		LazorCam				lazorCam;
		LazorCamGui				lazorGui;
		Rect					windowPos	= new Rect(500, 100, 200, 200);

		public void Initialize(PartRoboticArm arm)
		{
			// The same arm object serves both as the controller (Fixed, Gui) and as the source of
			// the title and camera vectors; the casts throw if it lacks either interface.
			control	= (IRoboticArmControl)arm;
			view	= (IRoboticArmControlSuper)arm;
			control.Initialize();
		}

		public void Movement(Action action)
		{
			// Runs the movement only if some ElectricCharge was actually taken, so with an empty
			// supply the arm does not move.
			if(part.RequestResource("ElectricCharge", 0.01) > 0) action();
		}

		public override void OnFixedUpdate()
		{
			if(control != null) control.Fixed();
		}

		void OnGUI()
		{
			if(control == null || part.vessel != FlightGlobals.ActiveVessel) return;
			// The instance ID is added to the base so every arm module gets its own window ID.
			windowPos	= GUILayout.Window(72000 + GetInstanceID(), windowPos, WindowGUI, view.title);
		}

		void WindowGUI(int id)
		{
			if(lazorCam == null)
			{
				// Made on the first window draw and destroyed in OnDestroy, so no camera exists
				// until the window has been shown.
				lazorCam	= new LazorCam(256, 256, 24, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB, 60, 32771);
				lazorGui	= new LazorCamGui(lazorCam);
			}
			lazorGui.CameraGuiDocking(CameraFilter.normal, 190, 190, view.cameraForward, view.cameraPosition, view.cameraNormal, -view.cameraForward);
			control.Gui();
			GUI.DragWindow();
		}

		void OnDestroy()
		{
			if(lazorCam != null) lazorCam.DestroyCams();
		}
	}
}
