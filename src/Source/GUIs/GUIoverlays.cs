/*
 * Draws text and markers over the screen: a coordinate label beside the mouse, an optional cross
 * at the mouse, and in map view a destination marker and the stored map locations. MapSelect turns
 * a mouse position in map view into latitude and longitude on the vessel's main body.
 */
using UnityEngine;

namespace Brametro
{
	class GUIoverlays
	{
		LazorSystem system;
		public bool toggleLGF;
		public bool toggleLGFnewBearing;
		public bool toggleKPSlocations;
		string lgfText = "";
		bool destinationSet;
		CelestialBody destinationBody;
		double destinationLat, destinationLon;

		public GUIoverlays(LazorSystem system)
		{
			this.system = system;
		}

		public void FeedLGF(string lat, string latSex, string lon, string lonSex, double bearing, double distance)
		{
			// Setting the text also switches the label on.
			lgfText = "Lat: " + lat + " (" + latSex + ")\nLon: " + lon + " (" + lonSex + ")\nBearing: " + bearing.ToString("f2") + "°\nDistance: " + Util.DistanceText(distance);
			toggleLGF = true;
		}

		public void FeedLGFTarget(Vector3d pos, double lat, double lon)
		{
			destinationSet = true;
			// The body is whatever the vessel orbits at this moment; pos is not stored.
			destinationBody = system.vessel.mainBody;
			destinationLat = lat;
			destinationLon = lon;
		}

		public bool MapSelect(out double lat, out double lon)
		{
			lat = 0;
			lon = 0;
			// The first call only opens the map view and reports no selection.
			if (!MapView.MapIsEnabled)
			{
				MapView.EnterMapView();
				return false;
			}
			CelestialBody body = system.vessel.mainBody;
			Ray surf = system.planetariumCamera.camera.ScreenPointToRay(Input.mousePosition);
			Vector3d hit;
			// The ray's origin is taken from scaled space to local space and made relative to the
			// body's centre, then tested against a sphere of the body's radius; a miss returns
			// false with lat and lon left at 0.
			if (!PQS.LineSphereIntersection(ScaledSpace.ScaledToLocalSpace(surf.origin) - body.position, surf.direction, body.Radius, out hit))
				return false;
			hit += body.position;
			lat = body.GetLatitude(hit);
			lon = body.GetLongitude(hit);
			// Latitude and longitude are filled on every hit, but true comes back only on the
			// frame the left button goes down, so callers can show the hovered point and act on
			// the click.
			return Input.GetMouseButtonDown(0);
		}

		public void Draw()
		{
			// Input counts y from the bottom of the screen and GUI from the top, hence the flip.
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			if (toggleLGF)
				GUI.Label(new Rect(x + 20, y + 10, 220, 80), lgfText);
			if (toggleLGFnewBearing)
				GUI.Label(new Rect(x - 6, y - 10, 20, 20), "X");
			if (!MapView.MapIsEnabled) return;
			if (destinationSet)
				Marker(destinationBody, destinationLat, destinationLon, "Destination");
			if (toggleKPSlocations)
				foreach (KPSmapLocation l in system.guiTargets.locationList.Get())
					Marker(l.cb, l.lat, l.lon, l.name);
		}

		void Marker(CelestialBody cb, double lat, double lon, string text)
		{
			Vector3 p = system.planetariumCamera.camera.WorldToScreenPoint(ScaledSpace.LocalToScaledSpace(cb.GetWorldSurfacePosition(lat, lon, 0)));
			// z is positive only for points in front of the camera; a marker behind it is not
			// drawn.
			if (p.z > 0)
				GUI.Label(new Rect(p.x - 6, Screen.height - p.y - 10, 160, 20), "+ " + text);
		}
	}
}
