// Stand-in for KSP: celestial bodies, planetarium, map view, scaled space, PQS. Not the real game: plain data set
// by the host (the example program / tests). Host behaviour: a body lists itself in FlightGlobals.Bodies when it
// wakes; real geodesy from its transform (below); atmosphere by plain formulas; PQS.LineSphereIntersection.
using System;
using System.Collections.Generic;
using UnityEngine;

// Body frame: the rotation axis (north) is transform.up; longitude 0 lies along transform.right and grows eastward,
// toward transform.forward (KSP's axes), which is where the surface moves (angularVelocity = -up * 2π / rotationPeriod).
public class CelestialBody : MonoBehaviour, ITargetable
{
	public string bodyName, theName;
	public double Radius, Mass, gravParameter, GeeASL;
	public bool atmosphere, atmosphereContainsOxygen, ocean, tidallyLocked, rotates, inverseRotation;
	public float maxAtmosphereAltitude;
	public double staticPressureASL, atmosphereScaleHeight = 5, atmosphericTemperature = 15;
	public double rotationPeriod;
	public Orbit orbit = new Orbit();
	public CelestialBody referenceBody;
	public List<CelestialBody> orbitingBodies = new List<CelestialBody>();

	public Vector3d position { get { return transform.position; } }
	public Vector3d angularVelocity { get { return rotates ? (Vector3d)transform.up * (-2 * Math.PI / rotationPeriod) : new Vector3d(0, 0, 0); } }

	void Awake() { if (!FlightGlobals.Bodies.Contains(this)) FlightGlobals.Bodies.Add(this); }
	void OnDestroy() { FlightGlobals.Bodies.Remove(this); }

	// Rotates v by the body's rotation (sign 1) or its inverse (sign -1), in double precision.
	Vector3d Rotate(Vector3d v, double sign)
	{
		Quaternion q = transform.rotation;
		double x = q.x * sign, y = q.y * sign, z = q.z * sign, w = q.w;
		double tx = 2 * (y * v.z - z * v.y), ty = 2 * (z * v.x - x * v.z), tz = 2 * (x * v.y - y * v.x);
		return new Vector3d(v.x + w * tx + y * tz - z * ty, v.y + w * ty + z * tx - x * tz, v.z + w * tz + x * ty - y * tx);
	}

	public double GetLatitude(Vector3d pos)
	{
		Vector3d l = Rotate(pos - position, -1);
		return Math.Asin(Math.Max(-1, Math.Min(1, l.y / l.magnitude))) * 180 / Math.PI;
	}

	public double GetLongitude(Vector3d pos)
	{
		Vector3d l = Rotate(pos - position, -1);
		return Math.Atan2(l.z, l.x) * 180 / Math.PI;
	}

	public double GetAltitude(Vector3d pos) { return (pos - position).magnitude - Radius; }

	public Vector3d GetSurfaceNVector(double lat, double lon)
	{
		double a = lat * Math.PI / 180, b = lon * Math.PI / 180;
		return Rotate(new Vector3d(Math.Cos(a) * Math.Cos(b), Math.Sin(a), Math.Cos(a) * Math.Sin(b)), 1);
	}

	public Vector3d GetWorldSurfacePosition(double lat, double lon, double alt)
	{
		return position + GetSurfaceNVector(lat, lon) * (Radius + alt);
	}

	// Velocity of the rotating frame at pos.
	public Vector3d getRFrmVel(Vector3d pos) { return Vector3d.Cross(angularVelocity, pos - position); }

	public double GetPressure(double alt) { return atmosphere ? staticPressureASL * Math.Exp(-alt / (atmosphereScaleHeight * 1000)) : 0; }
	// Sea-level temperature (°C) less the standard lapse rate.
	public double GetTemperature(double alt) { return atmosphericTemperature - 0.0065 * alt; }

	public Vector3 GetObtVelocity() { return orbit != null ? orbit.GetVel() : new Vector3d(0, 0, 0); }
}

public class PQS
{
	// First point where the ray from relPos along relDir meets the sphere of that radius around the origin.
	public static bool LineSphereIntersection(Vector3d relPos, Vector3d relDir, double radius, out Vector3d hit)
	{
		double a = Vector3d.Dot(relDir, relDir), b = 2 * Vector3d.Dot(relPos, relDir), c = Vector3d.Dot(relPos, relPos) - radius * radius;
		double disc = b * b - 4 * a * c;
		hit = new Vector3d(0, 0, 0);
		if (a == 0 || disc < 0) return false;
		double t = (-b - Math.Sqrt(disc)) / (2 * a);
		if (t < 0) t = (-b + Math.Sqrt(disc)) / (2 * a);
		if (t < 0) return false;
		hit = relPos + relDir * t;
		return true;
	}
}

public class Planetarium
{
	public static Planetarium fetch = new Planetarium();
	public static Vector3d up = new Vector3d(0, 1, 0);
	public CelestialBody Sun, Home;
}

public class PlanetariumCamera : MonoBehaviour
{
	public static PlanetariumCamera fetch;
	void Awake() { fetch = this; }
}

public class MapView
{
	public static bool MapIsEnabled;
	public static void EnterMapView() { MapIsEnabled = true; }
}

// Scaled space is local space divided by ScaleFactor, around the same origin.
public class ScaledSpace
{
	public static ScaledSpace Instance = new ScaledSpace();
	public static float ScaleFactor = 6000f;
	public List<Transform> scaledSpaceTransforms = new List<Transform>();

	public static Vector3d LocalToScaledSpace(Vector3d localSpace) { return localSpace * (1.0 / ScaleFactor); }
	public static Vector3d ScaledToLocalSpace(Vector3d scaledSpace) { return scaledSpace * ScaleFactor; }
}
