using System;
using UnityEngine;

namespace Brametro
{
	/// <summary>
	/// Row drawers for a vessel and a celestial body. Each one emits label and value pairs and
	/// relies on a wrapper to open the horizontal group.
	/// </summary>
	class LazorParameters
	{
		public delegate void Parameter();
		public delegate void Resource(string name);

		LazorSystem system;
		VesselIteratorOwn vi;
		public CelestialBody cb;

		public LazorParameters(LazorSystem system, VesselIteratorOwn vi, CelestialBody cb)
		{
			this.system = system;
			this.vi = vi;
			this.cb = cb;
		}

		/// <summary>
		/// Puts one parameter row in a horizontal group, styled by highlight.
		/// </summary>
		public class ParameterWrapper
		{
			public Parameter p;
			public bool highlight;
			public ParameterWrapper(Parameter p, bool highlight) { this.p = p; this.highlight = highlight; }
			public void Draw()
			{
				GUILayout.BeginHorizontal(highlight ? Util.Parameters_highlight : Util.Parameters_normal);
				p();
				GUILayout.EndHorizontal();
			}
		}

		public class ResourceWrapper
		{
			public Resource r;
			public bool highlight;
			public string name;
			public ResourceWrapper(Resource r, bool highlight, string name) { this.r = r; this.highlight = highlight; this.name = name; }
			public void Draw()
			{
				GUILayout.BeginHorizontal(highlight ? Util.Parameters_highlight : Util.Parameters_normal);
				r(name);
				GUILayout.EndHorizontal();
			}
		}

		/// <summary>
		/// Rows describe vi's vessel, which can differ from system.vessel. Distance measures
		/// between the two.
		/// </summary>
		Vessel vessel { get { return vi.vessel; } }

		void Row(string label, string value)
		{
			GUILayout.Label(label, Util.StdLabelSmallCustom(LazorSystem.COLOR_list_identifier));
			GUILayout.Label(value, Util.StdLabelSmallCustom(Color.white));
		}

		void Dist(string label, double m)
		{
			Util.DistanceFormatted(m, Color.white, label);
		}

		static string YesNo(bool b) { return b ? "Yes" : "No"; }

		/// <summary>
		/// Keeps the sign and drops the days part when it is zero. 90061 s gives "1d 01:01:01", and
		/// -3725 s gives "-01:02:05".
		/// </summary>
		static string TimeFormatted(double s)
		{
			// The negated comparison also turns NaN, which fails every comparison, into N/A.
			if (!(Math.Abs(s) < TimeSpan.MaxValue.TotalSeconds)) return "N/A";	// an escape orbit has no period or apoapsis
			TimeSpan t = TimeSpan.FromSeconds(Math.Abs(s));
			return (s < 0 ? "-" : "") + (t.Days > 0 ? t.Days + "d " : "") + string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
		}

		/// <summary>
		/// Shows the magnitude with a hemisphere suffix, so -12.5 gets the negative suffix on
		/// DegToSex(12.5).
		/// </summary>
		static string LatLon(double deg, string pos, string neg)
		{
			return Util.DegToSex(Math.Abs(deg)) + (deg < 0 ? neg : pos);
		}

		// Vessel
		public void Distance() { Dist("Distance: ", (vessel.transform.position - system.vessel.transform.position).magnitude); }
		public void MissionTime() { Row("Mission Time: ", TimeFormatted(vessel.missionTime)); }

		/// <summary>
		/// Capacity is summed over all parts on every draw.
		/// </summary>
		public void Crew()
		{
			int capacity = 0;
			foreach (Part p in vessel.parts)
				capacity += p.CrewCapacity;
			Row("Crew: ", vessel.GetCrewCount() + " / " + capacity);
		}

		public void Situation() { Row("Situation: ", vessel.situation.ToString().Replace('_', ' ')); }
		public void SoI() { Row("SoI: ", vessel.mainBody.name); }
		public void AltitudeFT() { Dist("Altitude (terrain): ", vessel.heightFromTerrain); }
		public void SurfaceSpeed() { Row("Surface Speed: ", vessel.srfSpeed.ToString("F1") + " m/s"); }
		public void VerticalSpeed() { Row("Vertical Speed: ", vessel.verticalSpeed.ToString("F1") + " m/s"); }

		public void Latitude()
		{
			// Wraps longitude into [-180, 180). The extra +360 covers % keeping a negative sign.
			// 190 gives -170, and -190 gives 170.
			double lon = ((vessel.longitude + 180) % 360 + 360) % 360 - 180;
			Row("Lat: ", LatLon(vessel.latitude, " N", " S"));
			Row(" Lon: ", LatLon(lon, " E", " W"));
		}

		public void Acceleration() { Row("Acceleration: ", vessel.acceleration.magnitude.ToString("F2") + " m/s²"); }
		public void OrbitSpeed() { Row("Orbit Speed: ", vessel.orbit.GetVel().magnitude.ToString("F1") + " m/s"); }
		public void Altitude() { Dist("Altitude: ", vessel.altitude); }
		public void Apoapsis() { Dist("Apoapsis: ", vessel.orbit.ApA); }
		public void TimeToApoapsis() { Row("Time to Ap: ", TimeFormatted(vessel.orbit.timeToAp)); }
		public void Periapsis() { Dist("Periapsis: ", vessel.orbit.PeA); }
		public void TimeToPeriapsis() { Row("Time to Pe: ", TimeFormatted(vessel.orbit.timeToPe)); }
		public void Period() { Row("Period: ", TimeFormatted(vessel.orbit.period)); }
		public void Eccentricity() { Row("Eccentricity: ", vessel.orbit.eccentricity.ToString("F4")); }
		public void Inclination() { Row("Inclination: ", vessel.orbit.inclination.ToString("F2") + "°"); }
		/// <summary>
		/// Mean and eccentric anomaly are converted from radians for display.
		/// </summary>
		public void MeanAnomaly() { Row("Mean Anomaly: ", (vessel.orbit.meanAnomaly * Mathf.Rad2Deg).ToString("F2") + "°"); }
		public void EccentricAnomaly() { Row("Eccentric Anomaly: ", (vessel.orbit.eccentricAnomaly * Mathf.Rad2Deg).ToString("F2") + "°"); }
		public void TrueAnomaly() { Row("True Anomaly: ", vessel.orbit.trueAnomaly.ToString("F2") + "°"); }
		public void CurrentStage() { Row("Stage: ", vessel.currentStage.ToString()); }
		public void AtmosphericDensity() { Row("Atm. Density: ", vessel.atmDensity.ToString("F4") + " kg/m³"); }
		public void Pressure() { Row("Pressure: ", vessel.staticPressure.ToString("F4") + " atm"); }
		/// <summary>
		/// q = ½ρv², divided by 1000 for kPa. ρ = 1.2 at 100 m/s gives 6000 Pa, shown as 6.00.
		/// </summary>
		public void DynamicPressure() { Row("Dynamic Pressure: ", (0.5 * vessel.atmDensity * vessel.srfSpeed * vessel.srfSpeed / 1000).ToString("F2") + " kPa"); }
		public void GeeForce() { Row("G-Force: ", vessel.geeForce.ToString("F2") + " g"); }

		public void Gravity()
		{
			// r is measured from the body's centre, so g = GM / r². Altitude 0 gives the sea-level
			// value.
			double r = vessel.mainBody.Radius + vessel.altitude;
			Row("Gravity: ", (vessel.mainBody.gravParameter / (r * r)).ToString("F2") + " m/s²");
		}

		public void Temperature() { Row("Temperature: ", FlightGlobals.getExternalTemperature((float)vessel.altitude, vessel.mainBody).ToString("F1") + " °C"); }
		public void Mass() { Row("Mass: ", vi.mass.ToString("F2") + " t"); }

		public void ResourceItem(string name)
		{
			// name must be a key of vi.resourceParts.
			VesselIterator.Resource r = vi.resourceParts[name];
			Row(name + ": ", r.amount.ToString("F1") + " / " + r.maxAmount.ToString("F1"));
			Row(" ", r.flow.value.ToString("F2") + " /s");
		}

		// Celestial body
		public void CB_Distance() { Dist("Distance: ", (cb.position - system.vessel.transform.position).magnitude); }
		public void CB_Radius() { Dist("Radius: ", cb.Radius); }
		public void CB_Mass() { Row("Mass: ", cb.Mass.ToString("0.000e+0") + " kg"); }
		public void CB_GravParam() { Row("GM: ", cb.gravParameter.ToString("0.000e+0") + " m³/s²"); }
		public void CB_ASLGee() { Row("Surface Gravity: ", cb.GeeASL.ToString("F2") + " g"); }
		public void CB_HasAtmosphere() { Row("Atmosphere: ", YesNo(cb.atmosphere)); }
		public void CB_AtmosAlt() { Dist("Atmosphere Height: ", cb.maxAtmosphereAltitude); }
		public void CB_ASLPressure() { Row("Pressure (ASL): ", cb.staticPressureASL.ToString("F4") + " atm"); }
		/// <summary>
		/// Sea-level density is derived from sea-level pressure rather than read from the body.
		/// </summary>
		public void CB_ASLDensity() { Row("Density (ASL): ", FlightGlobals.getAtmDensity(cb.staticPressureASL).ToString("F4") + " kg/m³"); }
		public void CB_ASLTemperature() { Row("Temperature (ASL): ", FlightGlobals.getExternalTemperature(0f, cb).ToString("F1") + " °C"); }
		public void CB_HasOxygen() { Row("Oxygen: ", YesNo(cb.atmosphereContainsOxygen)); }
		public void CB_HasOcean() { Row("Ocean: ", YesNo(cb.ocean)); }
		public void CB_IsTidallyLocked() { Row("Tidally Locked: ", YesNo(cb.tidallyLocked)); }
		public void CB_IsRotating() { Row("Rotating: ", YesNo(cb.rotates)); }
		public void CB_RotationPeriod() { Row("Rotation Period: ", TimeFormatted(cb.rotationPeriod)); }
		public void CB_IsRotatingInverse() { Row("Inverse Rotation: ", YesNo(cb.inverseRotation)); }
		public void CB_OrbitPeriod() { Row("Orbit Period: ", TimeFormatted(cb.orbit.period)); }
		public void CB_OrbitVelocity() { Row("Orbit Speed: ", cb.orbit.GetVel().magnitude.ToString("F1") + " m/s"); }
		public void CB_OrbitEccentricity() { Row("Eccentricity: ", cb.orbit.eccentricity.ToString("F4")); }
		public void CB_OrbitInclination() { Row("Inclination: ", cb.orbit.inclination.ToString("F2") + "°"); }
		public void CB_MeanAnomaly() { Row("Mean Anomaly: ", (cb.orbit.meanAnomaly * Mathf.Rad2Deg).ToString("F2") + "°"); }
		public void CB_EccentricAnomaly() { Row("Eccentric Anomaly: ", (cb.orbit.eccentricAnomaly * Mathf.Rad2Deg).ToString("F2") + "°"); }
		public void CB_TrueAnomaly() { Row("True Anomaly: ", cb.orbit.trueAnomaly.ToString("F2") + "°"); }
	}
}
