/*
 * The command part that ties the laser system together. onFlightStart builds the GUI controller,
 * overlays, target list, configuration, the white leader beam, the vessel iterators and the tabs.
 * Each physics frame works out attitude and position, updates iterators, configurations and tabs,
 * aims and updates the leader beam and reports SoI and situation changes to localEvents. OnGUI
 * draws the panel and open tabs. Save and load pass state to every tab and active configuration,
 * and a load that arrives before flight start is held until the end of onFlightStart.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	class LazorSystem : Part
	{
		public static Color COLOR_list_identifier = LazorGlobals.COLOR_GREENISH;

		public GUIController guiController;
		public Config config;
		public LocalEvents localEvents;
		public VesselIteratorOwn VI;
		public VesselIteratorTarget VIT;
		public GUIoverlays guiOverlays;
		public GUIparameters guiParameters;
		public GUIsubsystems guiSubSystems;
		public GUItargets guiTargets;
		public GUItargetCam guiTargetCam;
		public GUImodules guiModules;
		public GUIachievements guiAchievements;
		public GUItargetsList targetList;
		public LazorSound lazorSound;
		public PlanetariumCamera planetariumCamera;
		public float lazorRange = 5000f;
		public bool SunbeamLock;
		public bool sysLock_LEADER_ignorehits;
		public bool toggleFreeAim;
		public Lazor Leader;
		public List<Component> targetsTracked = new List<Component>();
		public double LATITUDE, LONGITUDE;
		public bool IsHorizontal;
		public float actualBearing, actualPitch, actualRoll;
		public Vector3d rotatingFrameVelocity;

		Component target;
		string lastSoI = "unknown";
		string lastSituation = "unknown";
		int popupId;
		Rect popupPos;
		Dictionary<string, KSPParseable> pendingState;

		public Component Target
		{
			get { return target; }
			// Only valid after onFlightStart, since it calls into guiTargetCam and config. Only a
			// vessel other than this one rebuilds the target iterator; any other target keeps the
			// previous one.
			set
			{
				target = value;
				guiTargetCam.OnTargetSwitch();
				foreach (CFG c in config.cfgActive) c.OnTargetSwitch();
				if (value is Vessel && (Vessel)value != vessel) VIT = new VesselIteratorTarget(this, (Vessel)value);
			}
		}

		public Vector3 LocalUp { get { return vessel.transform.up; } }
		public Vector3 LocalForward { get { return vessel.transform.forward; } }

		protected override void onFlightStart()
		{
			base.onFlightStart();
			// Creates one RuntimeLogic for all systems; later systems find the existing instance.
			if (RuntimeLogic.Instance == null) new GameObject("RuntimeLogic").AddComponent<RuntimeLogic>();
			planetariumCamera = PlanetariumCamera.fetch;
			// Must come before popupId and the tabs, which all take IDs from it.
			guiController = new GUIController(this);
			popupId = guiController.GenerateID();
			popupPos = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 80);
			localEvents = new LocalEvents();
			lazorSound = new LazorSound(this);
			targetList = new GUItargetsList();
			// Vessels are listed under their id string and bodies under their name.
			foreach (Vessel v in FlightGlobals.Vessels) targetList.AddReplacement(new GUItargetsListItem(v.id + "", TargetType.Vessel, v.vesselName, v, 0, 0));
			foreach (CelestialBody b in FlightGlobals.Bodies) targetList.AddReplacement(new GUItargetsListItem(b.name, TargetType.Celestial_Body, b.name, b, 0, 0));
			guiOverlays = new GUIoverlays(this);
			guiTargets = new GUItargets(this);
			config = new Config(this);
			// The leader beam starts at this part, reaches lazorRange (5000 m) and points along
			// the nose.
			Leader = new Lazor(transform, Color.white);
			Leader.SetRange(lazorRange);
			Leader.Aim(vessel.transform.up);
			Leader.On();
			VI = new VesselIteratorOwn(this, vessel);
			// The target iterator starts on the own vessel; the fixed update does not update it
			// until Target switches to another vessel.
			VIT = new VesselIteratorTarget(this, vessel);
			guiParameters = new GUIparameters(this);
			guiSubSystems = new GUIsubsystems(this);
			guiTargetCam = new GUItargetCam(this);
			guiModules = new GUImodules(this);
			guiAchievements = new GUIachievements(this);
			// This order is the order of the buttons on the main panel.
			guiController.tabs.AddRange(new GUItab[] { guiParameters, guiSubSystems, guiTargets, guiTargetCam, guiModules, guiAchievements });
			LazorGlobals.LoadConfig();
			// Runs last, when every tab it loads into exists.
			if (pendingState != null) onFlightStateLoad(pendingState);
		}

		protected override void onPartFixedUpdate()
		{
			Vector3 nose = vessel.transform.up;
			Vector3 top = -vessel.transform.forward;
			// Up runs from the body's centre through the centre of mass, and north is the body's
			// axis with its part along up removed.
			Vector3 up = ((Vector3d)vessel.CoM - vessel.mainBody.position).normalized;
			Vector3 axis = vessel.mainBody.transform.up;
			Vector3 north = (axis - up * Vector3.Dot(axis, up)).normalized;
			Vector3 east = Vector3.Cross(up, north);
			// In the example scene flying level, the nose is +Y (north) and up is +X, so pitch is
			// 0 and bearing is 0; Pitch(90) points the nose along up and gives 90.
			actualPitch = Mathf.Asin(Mathf.Clamp(Vector3.Dot(nose, up), -1f, 1f)) * Mathf.Rad2Deg;
			// Atan2 gives -180 to 180; adding 360 and taking the remainder maps it to 0 up to 360,
			// so -90 becomes 270 (west).
			actualBearing = (Mathf.Atan2(Vector3.Dot(nose, east), Vector3.Dot(nose, north)) * Mathf.Rad2Deg + 360f) % 360f;
			// Bank around the nose from the local vertical to the top: 0 wings level, positive when the right wing goes down.
			Vector3 refUp = (up - nose * Vector3.Dot(up, nose)).normalized;
			actualRoll = Mathf.Atan2(Vector3.Dot(top, Vector3.Cross(refUp, nose)), Vector3.Dot(top, refUp)) * Mathf.Rad2Deg;
			// Exactly ±45° already counts as not horizontal.
			IsHorizontal = Mathf.Abs(actualPitch) < 45f;
			LATITUDE = vessel.mainBody.GetLatitude(vessel.CoM);
			LONGITUDE = vessel.mainBody.GetLongitude(vessel.CoM);
			rotatingFrameVelocity = vessel.orbit.GetVel() - vessel.mainBody.getRFrmVel(vessel.CoM);

			VI.Update();
			// Unity's bool test on the vessel is false for a missing or destroyed one; the own
			// vessel is already covered by VI.
			if (VIT.vessel && VIT.vessel != vessel) VIT.Update(false);

			string soi = vessel.mainBody.name;
			// lastSoI starts as "unknown", so the first fixed frame reports a change from
			// "unknown" to the current body; the same holds for the situation.
			if (soi != lastSoI)
			{
				localEvents.RegisterSoIChange(lastSoI, soi);
				lastSoI = soi;
			}
			string situation = vessel.situation.ToString();
			if (situation != lastSituation)
			{
				localEvents.RegisterSituationChange(lastSituation, situation);
				lastSituation = situation;
			}

			for (int i = 0; i < config.cfgActive.Count; i++) config.cfgActive[i].OnFixedUpdate();
			foreach (GUItab tab in guiController.tabs) tab.OnFixedUpdate();

			// Free aim or the sunbeam lock steers the leader along the mouse ray of the flight
			// camera; otherwise it follows the nose.
			if (toggleFreeAim || SunbeamLock)
				Leader.Aim(GUItargetCam.FindCamera("Camera 00").ScreenPointToRay(Input.mousePosition).direction);
			else
				Leader.Aim(vessel.transform.up);
			// Module triggers fire only while the sunbeam lock is on and the left mouse button is
			// held.
			guiModules.ModuleTriggerOn(SunbeamLock && Input.GetMouseButton(0));
			if (!sysLock_LEADER_ignorehits) Leader.Update();

			// Holding 1 or 2 releases the lock only after this frame's aiming and triggers have
			// already used it.
			if (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Alpha2)) SunbeamLock = false;
		}

		void OnGUI()
		{
			// guiController is set in onFlightStart.
			if (guiController == null) return;	// not in flight yet
			// Shows the GUI while this system's vessel is active, and also while any EVA kerbal
			// is.
			if (!IsActiveVessel(FlightGlobals.ActiveVessel) && !FlightGlobals.ActiveVessel.isEVA) return;
			guiController.DrawMainPanel();
			foreach (GUItab tab in guiController.tabs)
				if (tab.open) tab.DrawGUI(tab.GetTabName());
			guiSubSystems.DrawWindows();
			if (guiTargets.visiblePopUp) popupPos = GUILayout.Window(popupId, popupPos, guiTargets.SDPopup, "Self-Destruct");
			// Overlays come last so they are drawn over the windows.
			guiOverlays.Draw();
		}

		public override void onFlightStateSave(Dictionary<string, KSPParseable> partDataCollection)
		{
			guiParameters.onFlightStateSave(partDataCollection);
			guiSubSystems.onFlightStateSave(partDataCollection);
			guiTargets.onFlightStateSave(partDataCollection);
			guiTargetCam.onFlightStateSave(partDataCollection);
			guiModules.onFlightStateSave(partDataCollection);
			guiAchievements.onFlightStateSave(partDataCollection);
			foreach (CFG c in config.cfgActive) c.onFlightStateSave(partDataCollection);
		}

		public override void onFlightStateLoad(Dictionary<string, KSPParseable> parsedData)
		{
			if (guiController == null) { pendingState = parsedData; return; }	// KSP may load the state before onFlightStart
			// A load that arrives after flight start applies at once and drops any held state.
			pendingState = null;
			guiParameters.onFlightStateLoad(parsedData);
			guiSubSystems.onFlightStateLoad(parsedData);
			guiTargets.onFlightStateLoad(parsedData);
			guiTargetCam.onFlightStateLoad(parsedData);
			guiModules.onFlightStateLoad(parsedData);
			guiAchievements.onFlightStateLoad(parsedData);
			foreach (CFG c in config.cfgActive) c.onFlightStateLoad(parsedData);
		}

		protected override void onPartDestroy()
		{
			// Nothing was built if flight never started, so there is nothing to tear down.
			if (guiController == null) return;
			foreach (GUItab tab in guiController.tabs) tab.OnDestroy();
			foreach (CFG c in config.cfgActive) c.Dispose();
		}

		public void TrackTarget(Component c)
		{
			// Duplicates are kept; UnTrackTarget removes only the first match.
			targetsTracked.Add(c);
		}

		public void UnTrackTarget(Component c)
		{
			targetsTracked.Remove(c);
		}

		public bool IsActiveVessel(Vessel v)
		{
			return v == vessel;
		}

		public double HeightFromTerrain()
		{
			// A negative height from terrain falls back to altitude above sea level.
			return vessel.heightFromTerrain < 0 ? vessel.altitude : vessel.heightFromTerrain;
		}

		public void RequestEnergyDelta(double rate)
		{
			// Rate is per second: rate 2 over a 0.02 s frame drains 0.04 ElectricCharge.
			VI.DrainResource("ElectricCharge", (float)(rate * Time.deltaTime));
		}
	}
}
