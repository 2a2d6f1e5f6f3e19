// Stand-in for KSP: Vessel, Orbit, ITargetable, maneuver nodes. Not the real game: plain data set by the host (the
// example program / tests), no flight simulation. Host behaviour: a vessel lists itself in FlightGlobals.Vessels when
// it wakes and leaves it when destroyed; each fixed update it hands its ctrlState (the user's
// FlightInputHandler.state when it is the active vessel) to OnFlyByWire, and the active one's shows on the
// FlightUIController gauges; Die() kills its crew, fires
// GameEvents.onVesselDestroy and destroys it with its parts.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void FlightInputCallback(FlightCtrlState st);

public interface ITargetable
{
	Vector3 GetObtVelocity();
}

public class Vessel : MonoBehaviour, ITargetable
{
	[Flags] public enum Situations { LANDED = 1, SPLASHED = 2, PRELAUNCH = 4, FLYING = 8, SUB_ORBITAL = 16, ORBITING = 32, ESCAPING = 64, DOCKED = 128 }

	public string vesselName;
	public Guid id = Guid.NewGuid();
	public List<Part> parts = new List<Part>();
	public Part rootPart;
	public CelestialBody mainBody;
	public Orbit orbit = new Orbit();
	public Situations situation = Situations.FLYING;
	public bool isEVA;
	public int currentStage;
	public double altitude, verticalSpeed, srfSpeed, geeForce, atmDensity, staticPressure;
	public double missionTime;
	public float heightFromTerrain;
	public Vector3d srf_velocity, obt_velocity, acceleration;
	public Vector3 angularVelocity, angularMomentum;
	public FlightInputCallback OnFlyByWire;
	public FlightCtrlState ctrlState = new FlightCtrlState();
	public PatchedConicSolver patchedConicSolver = new PatchedConicSolver();

	public Vector3d CoM { get { return transform.position; } }
	public double latitude { get { return mainBody.GetLatitude(CoM); } }
	public double longitude { get { return mainBody.GetLongitude(CoM); } }
	public Vector3d upAxis { get { return (CoM - mainBody.position).normalized; } }
	public Transform ReferenceTransform { get { return rootPart != null ? rootPart.transform : transform; } }

	public Vector3 GetObtVelocity() { return obt_velocity; }

	public int GetCrewCount() { return GetVesselCrew().Count; }

	public List<ProtoCrewMember> GetVesselCrew()
	{
		List<ProtoCrewMember> crew = new List<ProtoCrewMember>();
		foreach (Part p in parts) crew.AddRange(p.protoModuleCrew);
		return crew;
	}

	void Awake() { if (!FlightGlobals.Vessels.Contains(this)) FlightGlobals.Vessels.Add(this); }
	void OnDestroy() { FlightGlobals.Vessels.Remove(this); }

	void FixedUpdate()
	{
		ctrlState = new FlightCtrlState();
		if (this == FlightGlobals.ActiveVessel) ctrlState.CopyFrom(FlightInputHandler.state);
		if (OnFlyByWire != null) OnFlyByWire(ctrlState);
		if (this == FlightGlobals.ActiveVessel) { FlightUIController.fetch.stgYaw.Value = ctrlState.yaw; FlightUIController.fetch.stgPitch.Value = ctrlState.pitch; FlightUIController.fetch.stgRoll.Value = ctrlState.roll; }
	}

	public void Die() { Die(true); }

	// destroyed false: the vessel only goes away (a kerbal that boards), no kill and no destruction is reported.
	internal void Die(bool destroyed)
	{
		foreach (Part p in parts)
		{
			if (destroyed)
				foreach (ProtoCrewMember c in p.protoModuleCrew)
					GameEvents.onCrewKilled.Fire(new EventReport(FlightEvents.CREW_KILLED, p, c.name));
			Destroy(p.gameObject);
		}
		if (destroyed) GameEvents.onVesselDestroy.Fire(this);
		FlightGlobals.Vessels.Remove(this);
		Destroy(gameObject);
	}
}

// Plain orbit data set by the host; nothing propagates it.
public class Orbit
{
	public double ApA, PeA, timeToAp, timeToPe, period, eccentricity, inclination;
	public double meanAnomaly, eccentricAnomaly, trueAnomaly, semiMajorAxis, altitude;
	public Vector3d vel;
	public CelestialBody referenceBody;

	public Vector3d GetVel() { return vel; }
}

public class PatchedConicSolver
{
	public List<ManeuverNode> maneuverNodes = new List<ManeuverNode>();
}

public class ManeuverNode
{
	public Vector3d DeltaV;
	public Vector3d GetBurnVector(Orbit currentOrbit) { return DeltaV; }
}
