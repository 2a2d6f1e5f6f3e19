/*
 * Holds the shared controller tuning, view distance and colour, and writes or reads the ten PID
 * controllers as one line each in config.txt. SaveConfig writes them in the order All() gives, and
 * LoadConfig puts lines back into fields by position, so both depend on that one order. It also
 * finds a body's scaled-space transform and works out its synchronous-orbit altitude and speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	static class LazorGlobals
	{
		public static PIDclamp GLOBALCONFIG_pid_plane_roll_manual = new PIDclamp("Plane roll (manual)", 3f, 0.05f, 1f, 60f);
		public static PIDclamp GLOBALCONFIG_pid_plane_roll_auto = new PIDclamp("Plane roll (bearing)", 3f, 0.05f, 1f, 60f);
		public static PIDclamp GLOBALCONFIG_pid_plane_yaw_auto = new PIDclamp("Plane yaw (side slip)", 0.02f, 0f, 0.01f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_plane_pitch = new PIDclamp("Plane pitch", 0.1f, 0.01f, 0.05f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_yaw = new PIDclamp("Rocket yaw", 1f, 0f, 0.1f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_pit = new PIDclamp("Rocket pitch", 1f, 0f, 0.1f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_rol = new PIDclamp("Rocket roll", 1f, 0f, 0.1f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_lr = new PIDclamp("RCS left/right", 0.5f, 0f, 0.05f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_ud = new PIDclamp("RCS up/down", 0.5f, 0f, 0.05f, 1f);
		public static PIDclamp GLOBALCONFIG_pid_rocket_fb = new PIDclamp("RCS forward/back", 0.5f, 0f, 0.05f, 1f);

		public static float VIEW_DISTANCE = 2500f;
		public static Color COLOR_GREENISH = new Color(0.282f, 1f, 0.803f, 1f);

		/// <summary>
		/// This order is shared with LoadConfig's indices, so adding a controller means changing
		/// both.
		/// </summary>
		static PIDclamp[] All()
		{
			return new PIDclamp[] {
				GLOBALCONFIG_pid_plane_roll_manual, GLOBALCONFIG_pid_plane_roll_auto, GLOBALCONFIG_pid_plane_yaw_auto, GLOBALCONFIG_pid_plane_pitch,
				GLOBALCONFIG_pid_rocket_yaw, GLOBALCONFIG_pid_rocket_pit, GLOBALCONFIG_pid_rocket_rol,
				GLOBALCONFIG_pid_rocket_lr, GLOBALCONFIG_pid_rocket_ud, GLOBALCONFIG_pid_rocket_fb };
		}

		public static void SaveConfig()
		{
			KSP.IO.TextWriter writer = KSP.IO.TextWriter.CreateForType<LazorSystem>("config.txt");
			// Each line comes from PIDclamp.ToString, and PIDclamp.Parse reads it back.
			foreach (PIDclamp pid in All()) writer.WriteLine(pid.ToString());
			writer.Flush(); writer.Close();
			MonoBehaviour.print("[Lazor System: controller settings saved]");
		}

		public static void LoadConfig()
		{
			// With no saved file, the defaults above stay in place.
			if (!KSP.IO.File.Exists<LazorSystem>("config.txt")) return;
			KSP.IO.TextReader reader = KSP.IO.TextReader.CreateForType<LazorSystem>("config.txt");
			List<PIDclamp> pids = new List<PIDclamp>();
			while (reader.Peek() != -1) pids.Add(PIDclamp.Parse(reader.ReadLine()));
			reader.Close();
			// Assignment is by position: the file needs at least ten lines in All()'s order, or
			// the list index throws; lines past the tenth are parsed but dropped.
			GLOBALCONFIG_pid_plane_roll_manual = pids[0]; GLOBALCONFIG_pid_plane_roll_auto = pids[1];
			GLOBALCONFIG_pid_plane_yaw_auto = pids[2]; GLOBALCONFIG_pid_plane_pitch = pids[3];
			GLOBALCONFIG_pid_rocket_yaw = pids[4]; GLOBALCONFIG_pid_rocket_pit = pids[5]; GLOBALCONFIG_pid_rocket_rol = pids[6];
			GLOBALCONFIG_pid_rocket_lr = pids[7]; GLOBALCONFIG_pid_rocket_ud = pids[8]; GLOBALCONFIG_pid_rocket_fb = pids[9];
		}

		// The body's transform in scaled (map) space.
		public static Transform GetMapBody(string name)
		{
			// List.Find returns null when no transform has that name.
			return ScaledSpace.Instance.scaledSpaceTransforms.Find(t => t.name == name);
		}

		// x: altitude of the synchronous orbit, y: its speed.
		public static Vector2 GeosyncAltVel(string bodyName)
		{
			CelestialBody body = FlightGlobals.Bodies.Find(b => b.name == bodyName);
			double T = body.rotationPeriod;
			// Kepler's third law gives the orbit radius whose period equals the body's rotation
			// period. Altitude is that radius less the body radius, and speed is the circumference
			// divided by the period.
			double a = Math.Pow(body.gravParameter * T * T / (4 * Math.PI * Math.PI), 1d / 3d);
			return new Vector2((float)(a - body.Radius), (float)(2 * Math.PI * a / T));
		}
	}
}
