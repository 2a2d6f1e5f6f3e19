// Stand-in for KSP: flight globals, control input, key bindings, scenes, time warp, game events. Not the real game:
// plain data set by the host (the example program / tests). Host behaviour: SetActiveVessel fires
// GameEvents.onVesselChange; EventData<T>.Fire calls every handler added.
using System.Collections.Generic;
using UnityEngine;

public class FlightGlobals
{
	public static List<Vessel> Vessels = new List<Vessel>();
	public static List<CelestialBody> Bodies = new List<CelestialBody>();
	public static Vessel ActiveVessel;

	public static void SetActiveVessel(Vessel v)
	{
		ActiveVessel = v;
		GameEvents.onVesselChange.Fire(v);
	}

	public static float getExternalTemperature(float altitude, CelestialBody body) { return (float)body.GetTemperature(altitude); }
	public static double getAtmDensity(double pressure) { return 1.2230948554874 * pressure; }
}

public class FlightCtrlState
{
	public float pitch, yaw, roll, X, Y, Z, mainThrottle;

	public void CopyFrom(FlightCtrlState st)
	{
		pitch = st.pitch; yaw = st.yaw; roll = st.roll; X = st.X; Y = st.Y; Z = st.Z;
		mainThrottle = st.mainThrottle;
	}
}

public class FlightInputHandler
{
	public static FlightInputHandler fetch = new FlightInputHandler();
	public static FlightCtrlState state = new FlightCtrlState();
	public bool precisionMode;
}

public class FlightUIController
{
	public class Gauge { public float Value; }
	public static FlightUIController fetch = new FlightUIController();
	public Gauge stgYaw = new Gauge(), stgPitch = new Gauge(), stgRoll = new Gauge();
}

public class KeyBinding
{
	public KeyCode primary;
	public KeyBinding(KeyCode primary) { this.primary = primary; }
}

// KSP's default keys.
public class GameSettings
{
	public static KeyBinding PITCH_DOWN = new KeyBinding(KeyCode.W), PITCH_UP = new KeyBinding(KeyCode.S);
	public static KeyBinding YAW_LEFT = new KeyBinding(KeyCode.A), YAW_RIGHT = new KeyBinding(KeyCode.D);
	public static KeyBinding ROLL_LEFT = new KeyBinding(KeyCode.Q), ROLL_RIGHT = new KeyBinding(KeyCode.E);
	public static KeyBinding TRANSLATE_LEFT = new KeyBinding(KeyCode.J), TRANSLATE_RIGHT = new KeyBinding(KeyCode.L);
	public static KeyBinding TRANSLATE_UP = new KeyBinding(KeyCode.I), TRANSLATE_DOWN = new KeyBinding(KeyCode.K);
	public static KeyBinding TRANSLATE_FWD = new KeyBinding(KeyCode.H), TRANSLATE_BACK = new KeyBinding(KeyCode.N);
}

public enum GameScenes { FLIGHT }

public class HighLogic
{
	/// <summary>
	/// Fixed at FLIGHT here, and GameScenes has only that value; in KSP, LoadedScene follows the
	/// scene actually loaded.
	/// </summary>
	public static GameScenes LoadedScene = GameScenes.FLIGHT;
}

public class TimeWarp
{
	public static float CurrentRate = 1f;
}

public enum FlightEvents { CREW_KILLED }

public class EventReport
{
	public string sender;
	/// <summary>
	/// Keeps only sender and ignores eventType and origin, unlike KSP's EventReport, which also
	/// stores them.
	/// </summary>
	public EventReport(FlightEvents eventType, Part origin, string sender) { this.sender = sender; }
}

public class EventData<T>
{
	public delegate void OnEvent(T data);
	List<OnEvent> handlers = new List<OnEvent>();

	public void Add(OnEvent evt) { handlers.Add(evt); }
	public void Remove(OnEvent evt) { handlers.Remove(evt); }
	public void Fire(T data) { foreach (OnEvent e in handlers.ToArray()) e(data); }
}

public class GameEvents
{
	public static EventData<Vessel> onVesselChange = new EventData<Vessel>();
	public static EventData<Vessel> onVesselDestroy = new EventData<Vessel>();
	public static EventData<EventReport> onCrewKilled = new EventData<EventReport>();
}
