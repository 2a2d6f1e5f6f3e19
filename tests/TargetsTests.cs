/*
 * Checks the targets window and its list types: targeting, tracking and destroying a vessel,
 * switching to a crew member and beaming them back, and making map locations from a target, the
 * leader's beam, a map click and manual input. Two tests build GUItargetsList and KPSmapLocation
 * directly without starting the host.
 */
using System.Collections.Generic;
using System.Linq;
using Brametro;
using UnityEngine;
using Xunit;

public class TargetsTests
{
	static List<KPSmapLocation> Locations { get { return Scene.System.guiTargets.locationList.Get(); } }

	[Fact]
	public void TargetTrackAndSelfDestructFromTheList()
	{
		Host.Start();
		// The first "Ves" click hides the vessel entries, leaving the Sun first under Celestial
		// Body; the second click brings them back.
		Host.Act("click:Targets (6)", "click:Ves");
		Assert.False(Host.Shows("Vessel"));
		Assert.Equal("[Sun]", Host.After("Celestial Body"));
		Host.Act("click:Ves", "click:Target Probe", "click:Target", "click:Track");
		Assert.Equal("(X)", Host.After("[Lazor Carrier]"));
		Assert.Same(Scene.Probe, Scene.System.Target);
		Host.Act("click:S-D", "click:NO");
		Assert.True(Host.Shows("[Target Probe]"));
		Host.Act("click:S-D", "click:Yes", "1");
		// A destroyed Unity object converts to false, so this checks the probe is gone; the title
		// count drops from 6 to 5 and both the target and the tracked list are cleared.
		Assert.False(Scene.Probe);
		Assert.False(Host.Shows("[Target Probe]"));
		Assert.True(Host.Shows("== Targets (5) =="));
		Assert.Null(Scene.System.Target);
		Assert.Empty(Scene.System.targetsTracked);
	}

	[Fact]
	public void FlyAndBeamAboard()
	{
		Host.Start();
		Host.Act("click:Targets (6)", "click:Bill Kerman", "click:Fly");
		Assert.Same(Scene.Eva, FlightGlobals.ActiveVessel);
		Host.Act("click:Beam aboard", "1");
		Assert.Same(Scene.Craft, FlightGlobals.ActiveVessel);
		Assert.Contains(Scene.System.protoModuleCrew, c => c.name == "Bill Kerman");
		Assert.False(Host.Shows("[Bill Kerman]"));
	}

	[Fact]
	public void ListReplacesByIdAndDefersTasks()
	{
		GUItargetsList l = new GUItargetsList();
		GUItargetsListItem a = new GUItargetsListItem("1", TargetType.Vessel, "a", null, 0, 0);
		l.AddReplacement(a);
		l.AddReplacement(new GUItargetsListItem("2", TargetType.Celestial_Body, "b", null, 0, 0));
		// An item whose id is already present replaces the old one in place, so "a2" stays ahead
		// of "b".
		l.AddReplacement(new GUItargetsListItem("1", TargetType.Vessel, "a2", null, 0, 0));
		Assert.Equal(new[] { "a2", "b" }, l.list.Select(i => i.name));
		Assert.Equal(new[] { "b" }, l.GetByTargetType(TargetType.Celestial_Body).Select(i => i.name));
		GUItargetsListItem b = l.list[1];
		// Removal is only queued; both items stay until ExecuteTasks runs, and re-adding b
		// afterwards appends it again.
		l.AddTask(b, l.Remove);
		Assert.Equal(2, l.list.Count);
		l.ExecuteTasks();
		Assert.Equal(new[] { "a2" }, l.list.Select(i => i.name));
		l.AddReplacement(b);
		l.ExecuteTasks();
		Assert.Equal(2, l.list.Count);
	}

	[Fact]
	public void LocationIdsAndNames()
	{
		KPSmapLocation a = new KPSmapLocation("", "", 1, 2, null), b = new KPSmapLocation("", "", 1, 2, null);
		KPSmapLocation c = new KPSmapLocation("pad", "Pad", 3, 4, null);
		Assert.NotEqual(a.id, b.id);
		Assert.NotEqual(a.name, b.name);
		Assert.StartsWith("Location ", a.name);
		Assert.Equal("pad", c.id);
		Assert.Equal("Pad", c.name);
	}

	[Fact]
	public void LazorHitpointLiesOnTheGroundAlongTheLeader()
	{
		Host.Start();
		Host.Act("click:Targets (6)", "click:Locations", "click:Lazor hitpoint", "1");
		Assert.Empty(Locations);	// the leader along the level nose misses the ground
		Host.Act("click:Free Aim", "mouse:640,700", "click:Lazor hitpoint", "1");
		Assert.Empty(Locations);	// aimed above the horizon
		Host.Act("mouse:640,10", "click:Lazor hitpoint", "1");
		KPSmapLocation l = Assert.Single(Locations);
		Vector3d p = Scene.Kerbin.GetWorldSurfacePosition(l.lat, l.lon, 0);
		Vector3d toHit = p - (Vector3d)Scene.System.Leader.GetOrigin();
		Vector3d aim = Scene.System.Leader.GetAim();
		// A cross product near zero puts the hit on the line of the beam, and a positive dot
		// product puts it in front of the origin.
		Assert.True(Vector3d.Cross(toHit.normalized, aim.normalized).magnitude < 1e-4, "off the beam");
		Assert.True(Vector3d.Dot(toHit, aim) > 0);
		// On a 600 km radius, 1.8 km of arc is about 0.0030 rad, or 0.17°, inside the range
		// checked.
		Assert.True(l.lat > 0.1 && l.lat < 0.3, "lat " + l.lat);	// ~1.8 km north of the craft flying 1 km up
		Assert.Equal(Scene.Kerbin, l.cb);
	}

	[Fact]
	public void TargetMapAndManualLocations()
	{
		Host.Start();
		Host.Act("click:Targets (6)", "click:Target Probe", "click:Target", "click:Locations", "click:Target location", "1");
		KPSmapLocation t = Assert.Single(Locations);
		Assert.Equal("Target Probe", t.name);
		Assert.Equal(Scene.Kerbin.GetLatitude(Scene.Probe.transform.position), t.lat, 9);
		Host.Act("click:Select on map", "mouse:640,360", "press:0", "unpress:0");
		Assert.True(MapView.MapIsEnabled);
		Assert.Equal(2, Locations.Count);
		Assert.Equal(0, Locations[1].lat, 3);
		Assert.Equal(Scene.Kerbin.GetLongitude(new Vector3d(0, 0, -600000)), Locations[1].lon, 3);	// the face toward the map camera
		// Manual input adds a third location, so once the map pick at index 1 is removed, the
		// manual one moves up to index 1.
		Host.Act("click:Manual input", "click:" + Locations[1].name, "click:Remove", "1");
		KPSmapLocation m = Locations[1];
		Assert.Equal(new[] { t, m }, Locations);
		Host.Act("click:" + m.name, "click:Edit", "type:" + m.name + "=Pad", "type:0.0000=12.5", "type:0.0000=abc");
		Assert.Equal("Pad", m.name);
		Assert.Equal(12.5, m.lat);
		// "abc" is not a number, so the longitude keeps its 0 while the name and latitude take the
		// typed values.
		Assert.Equal(0, m.lon);
	}
}
