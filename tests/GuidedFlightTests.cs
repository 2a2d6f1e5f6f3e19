/*
 * Tests guided flight, which steers toward a typed bearing, a coordinate picked on the map, or a
 * rocket attitude mode. It does this by writing roll, pitch, yaw and translation into the craft's
 * FlightCtrlState while it aims and powers the lazors. Beam and Ctrl read the emitters' lazors and
 * that control state after the frames have run. The last two tests check that the advanced
 * controller options saved to config.txt come back at the next start, and check the attitude and
 * great-circle helpers against worked values.
 */
using System.IO;
using Brametro;
using UnityEngine;
using Xunit;

public class GuidedFlightTests
{
	static Lazor Beam(int i) { return ((LazorAimable)Scene.Emitters[i].Modules["LazorAimable"]).Lazor; }
	static FlightCtrlState Ctrl { get { return Scene.Craft.ctrlState; } }

	[Fact]
	public void LevelFlightTurnsTowardTheBearingTyped()
	{
		Host.Start();
		// Bearing 90 lies east of the level craft, which turns there by rolling right, so roll
		// saturates and the panel shows 100%.
		Host.Act("click:Subsystems (1)", "click:", "click:Fly towards bearing", "type:0.00#4=90", "50");
		Assert.True(Host.Shows("  Lazor Guided Flight") && Host.Shows("[x] Fly towards bearing"));
		Assert.True(Ctrl.roll > 0.5f, "roll right toward east");
		Assert.Equal("100%", Host.After("Rol: "));
		for (int i = 0; i < 2; i++)
			Assert.True(Beam(i).isOn && Vector3.Angle(Beam(i).GetAim(), Vector3.forward) < 1f, "lazor aimed east");
		// The tank starts at 1000 ElectricCharge; a drain of more than 0.1 shows the lazors are
		// powered.
		Assert.True(Scene.Tank.Resources["ElectricCharge"].amount < 1000 - 0.1, "ElectricCharge drains");
		Assert.DoesNotContain("Exception", Host.Logged("type:90.00=", "2"));	// the user clears the field: the bearing stays
		Assert.True(Ctrl.roll > 0.5f);
		Host.Act("type:90.00=270", "2");
		Assert.True(Ctrl.roll < -0.5f, "roll left toward west");
		// A target altitude of 500, below the current 1000, gives negative pitch; 3000, above it,
		// gives positive pitch.
		Host.Act("click:Automatic Pitch", "type:1000=500", "5");	// the craft flies level at 1000 m
		Assert.True(Ctrl.pitch < -0.1f);
		Host.Act("type:500=3000", "5");
		Assert.True(Ctrl.pitch > 0.1f);
		Host.Act("click:#5", "2");	// the enable toggle, after the dock button and the yaw, roll and pitch toggles
		Assert.False(Beam(0).isOn);
	}

	[Fact]
	public void MapSelectSetsTheCoordinateFlownTo()
	{
		Host.Start();
		Host.Act("click:Subsystems (1)", "click:", "click:Select on map", "mouse:640,360");
		Assert.True(MapView.MapIsEnabled);
		// The press and release at the screen centre pick the point under the map camera.
		Host.Act("press:0", "unpress:0", "click:Fly to coordinate", "5");
		// The map camera looks at Kerbin's west side: latitude 0, longitude -90, a quarter circle away.
		Assert.Equal("<-90.0000>", Host.After("Longitude: "));
		// A quarter of a great circle on a 600 km radius is π/2 × 600 = 942.48 km, and bearing 270
		// is due west, so the craft rolls left.
		Assert.Equal("942.48 km", Host.After("Distance remaining: "));
		Assert.True(Host.Shows("Great cirle bearing: 270.00°"));
		Assert.True(Ctrl.roll < -0.5f);
	}

	[Fact]
	public void RocketModesAimTheLazorsAndCommandAttitude()
	{
		Host.Start();
		Host.Act("click:Targets (6)", "click:Target Probe", "click:Target", "click:Targets (6)");
		// Pitch 90 puts the nose straight up, past the limit where IsHorizontal turns false, so
		// the rocket modes apply.
		Host.Act("pitch:90", "click:Subsystems (1)", "click:", "click:Prograde", "2");
		Assert.False(Scene.System.IsHorizontal);
		// Nose up, top south: east (where the surface turns) is the craft's right.
		Assert.True(Vector3.Angle(Beam(1).GetAim(), Vector3.forward) < 1f);
		Assert.True(Ctrl.yaw > 0.5f && Mathf.Abs(Ctrl.pitch) < 0.1f);
		Host.Act("click:ProGee", "2");
		Assert.True(Vector3.Angle(Beam(0).GetAim(), Vector3.left) < 1f);
		Host.Act("click:Rel Dir +", "2");	// the probe is north, toward the craft's belly
		Assert.True(Vector3.Angle(Beam(0).GetAim(), Vector3.up) < 1f);
		Assert.True(Ctrl.pitch < -0.5f && Mathf.Abs(Ctrl.yaw) < 0.1f);
		// Translation stays zero until Kill Velocity asks for it.
		Assert.Equal(0f, Ctrl.Y);
		Host.Act("click:Kill Velocity (srf)", "2");
		Assert.True(Ctrl.Y > 0.5f);
		Host.Act("node:0,0,-50", "click:Maneuver Node", "2");	// a burn west, the craft's left
		Assert.True(Ctrl.yaw < -0.5f && Mathf.Abs(Ctrl.pitch) < 0.1f);
	}

	[Fact]
	public void AdvancedOptionsSaveIsLoadedAtTheNextStart()
	{
		// The default is kept as text because the PID setting is a static that outlives the scene
		// and is shared by every test in the process.
		string defaults = LazorGlobals.GLOBALCONFIG_pid_plane_roll_manual.ToString();
		Host.Start();
		Host.Act("click:Subsystems (1)", "click:", "click:Advanced Controller Options", "type:3.000000=4", "click:Reinitialize", "click:Save");
		Assert.StartsWith("Plane roll (manual)#4#", File.ReadAllLines(Host.PluginFile("config.txt"))[0]);
		// Resetting before Restart proves that the 4 shown afterward comes from config.txt and not
		// from memory.
		LazorGlobals.GLOBALCONFIG_pid_plane_roll_manual = PIDclamp.Parse(defaults);
		Host.Restart();
		Host.Act("click:Subsystems (1)", "click:", "click:Advanced Controller Options");
		Assert.Equal("<4.000000>", Host.After("Plane roll (manual)"));
		// Puts the default back for the tests that follow.
		LazorGlobals.GLOBALCONFIG_pid_plane_roll_manual = PIDclamp.Parse(defaults);
	}

	[Fact]
	public void AttitudeValuesAndGeodesy()
	{
		Host.Start();
		Quaternion level = Scene.Craft.transform.rotation;
		Scene.Craft.transform.rotation = Quaternion.AngleAxis(90f, Vector3.right) * level;	// nose east
		Host.Act("1");
		Assert.Equal(90f, Scene.System.actualBearing, 2);
		Scene.Craft.transform.rotation = Quaternion.AngleAxis(-20f, Vector3.up) * level;	// right wing (+Z) down
		Host.Act("1");
		Assert.Equal(20f, Scene.System.actualRoll, 2);
		Host.Act("pitch:40");
		Assert.Equal(40f, Scene.System.actualPitch, 2);
		Assert.True(Scene.System.IsHorizontal);
		Host.Act("pitch:50");
		Assert.False(Scene.System.IsHorizontal);

		// The arguments are latitude then longitude of the start, then of the end: east along the
		// equator gives 90, west gives 270 and due south gives 180.
		Assert.Equal(90, Util.GreatCircleBearing(0, 0, 0, 10), 3);
		Assert.Equal(270, Util.GreatCircleBearing(0, 0, 0, -10), 3);
		Assert.Equal(180, Util.GreatCircleBearing(10, 5, -10, 5), 3);
		Assert.Equal(45, Util.GreatCircleBearing(0, 0, 45, 90), 3);
		// The last argument is the radius: 90° of equator at 600 is π/2 × 600 = 300π, and half the
		// way round is 600π.
		Assert.Equal(Mathf.PI * 300, Util.GreatCircleDistance(0, 0, 0, 90, 600), 2);
		Assert.Equal(Mathf.PI * 600, Util.GreatCircleDistance(0, 0, 0, 180, 600), 2);
		// The angles wrap by whole turns: -90 + 360 = 270 and 730 - 720 = 10.
		Assert.Equal(270, Util.NormalizeAngle(-90));
		Assert.Equal(10, Util.NormalizeAngle(730));
		// 0.51° is 30.6', and 0.6' is 36"; the minus sign is not printed.
		Assert.Equal("12° 30' 36\"", Util.DegToSex(-12.51));
		float yaw, pitch;
		// A direction halfway between the craft's up and right reads as pitch 45 and yaw 0.
		Util.PitchYawAngle(Scene.Craft.transform, Scene.Craft.transform.up + Scene.Craft.transform.right, out yaw, out pitch);
		Assert.Equal(0f, yaw, 3);
		Assert.Equal(45f, pitch, 3);
	}
}
