/*
 * Keeps a list of map locations on celestial bodies and the per-location edit and remove controls
 * the targets UI draws. Adding and removing are queued as actions and applied only when
 * ExecuteTasks runs, so the list never changes while something is iterating it. A List changed
 * inside a foreach over it throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brametro
{
	class KPSmapLocation
	{
		/// <summary>
		/// Shared by every location and never reset: it counts constructions and numbers the
		/// defaults, so the third location built with empty strings becomes "KPS3" / "Location 3".
		/// </summary>
		static int		count;
		public string	id;
		public string	name;
		public double	lat, lon;
		public CelestialBody	cb;

		public KPSmapLocation(string id, string name, double lat, double lon, CelestialBody body)
		{
			count++;
			this.id		= id == "" ? "KPS" + count : id;
			this.name	= name == "" ? "Location " + count : name;
			this.lat	= lat;
			this.lon	= lon;
			this.cb		= body;
		}
	}

	class CFGI_KPS
	{
		/// <summary>
		/// Each entry draws controls for one location when called; the constructor registers the
		/// edit and remove buttons.
		/// </summary>
		public delegate void Buttons(KPSmapLocation location);

		public List<Buttons>		standardButtons	= new List<Buttons>();
		List<KPSmapLocation>		locations		= new List<KPSmapLocation>();
		List<Action>				tasks			= new List<Action>();
		/// <summary>
		/// One flag for all locations, so the Edit toggle shows the edit fields under every
		/// location drawn with this button.
		/// </summary>
		bool						edit;

		public CFGI_KPS(LazorSystem system)
		{
			standardButtons.Add(StdButtonEdit);
			standardButtons.Add(StdButtonRemove);
		}

		public List<KPSmapLocation> Get()
		{
			return locations;
		}

		public void StdButtonAdd(KPSmapLocation l)
		{
			tasks.Add(() => locations.Add(l));
		}

		public void ExecuteTasks()
		{
			foreach(Action t in tasks) t();
			tasks.Clear();
		}

		void StdButtonEdit(KPSmapLocation l)
		{
			edit = GUILayout.Toggle(edit, "Edit", Util.Button_Toggle);
			if(!edit) return;
			double v;
			GUILayout.BeginVertical();
			l.name = GUILayout.TextField(l.name);
			// The field is refilled from the stored value with four decimals every frame; text
			// that does not parse leaves lat unchanged and is replaced by it on the next draw.
			if(double.TryParse(GUILayout.TextField(l.lat.ToString("f4")), out v)) l.lat = v;
			if(double.TryParse(GUILayout.TextField(l.lon.ToString("f4")), out v)) l.lon = v;
			GUILayout.EndVertical();
		}

		void StdButtonRemove(KPSmapLocation l)
		{
			if(GUILayout.Button("Remove"))
				tasks.Add(() => locations.Remove(l));
		}
	}
}
