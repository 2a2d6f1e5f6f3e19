/*
 * Keeps a static instance and the active vessel's name, and passes vessel-change, vessel-destroyed
 * and crew-killed game events to Events. Handlers are added in Start and removed in OnDestroy.
 */
using UnityEngine;

namespace Brametro
{
	class RuntimeLogic : MonoBehaviour
	{
		public static RuntimeLogic Instance;
		public string lastMessage = "";
		string lastVesselName;

		void Awake()
		{
			Instance = this;
			Events.Reset();	// before the tabs subscribe
		}

		void Start()
		{
			if (FlightGlobals.ActiveVessel != null) lastVesselName = FlightGlobals.ActiveVessel.vesselName;
			GameEvents.onVesselChange.Add(OnVesselChange);
			GameEvents.onVesselDestroy.Add(OnVesselDestroy);
			GameEvents.onCrewKilled.Add(OnCrewKilled);
		}

		void OnDestroy()
		{
			GameEvents.onVesselChange.Remove(OnVesselChange);
			GameEvents.onVesselDestroy.Remove(OnVesselDestroy);
			GameEvents.onCrewKilled.Remove(OnCrewKilled);
		}

		void OnVesselChange(Vessel v)
		{
			// The old name comes from the previous change or from Start, so it may be null on the
			// first change.
			Events.RegisterVesselChange(lastVesselName, v.vesselName);
			lastVesselName = v.vesselName;
		}

		void OnVesselDestroy(Vessel v)
		{
			Events.RegisterVesselDestroyed(v.vesselName);
		}

		void OnCrewKilled(EventReport r)
		{
			Events.RegisterKerbalKilled(r.sender);
		}

		public void Log(string message, bool onScreen)
		{
			MonoBehaviour.print(message);
			if (onScreen) lastMessage = message;
		}
	}
}
