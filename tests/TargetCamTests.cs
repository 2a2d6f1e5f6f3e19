/*
 * Checks the target camera window: where its LazorCam sits before and after a target is chosen,
 * the rows shown for a vessel and for bodies, the image filter modes and the zoom setting. Cam
 * reads the window's private lazorCam field by reflection, so renaming that field breaks every
 * test here. Target picks an entry in the targets list and presses Target.
 */
using System.Linq;
using System.Reflection;
using Brametro;
using UnityEngine;
using Xunit;

public class TargetCamTests
{
	static LazorCam Cam { get { return (LazorCam)typeof(GUItargetCam).GetField("lazorCam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scene.System.guiTargetCam); } }
	static void Target(string name) { Host.Act("click:" + name, "click:Target"); }
	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 0.01f, a + " " + b); }

	[Fact]
	public void OpensAlongTheLeaderThenShowsTheTargetProbe()
	{
		Host.Start();
		Host.Act("click:Target Cam");
		Assert.True(Host.Shows("== Target Cam =="));
		Assert.Equal(new[] { 32771, 32771, -1 }, new[] { Cam.cam_Main, Cam.cam_Far, Cam.cam_Space }.Select(c => c.cullingMask));
		Assert.False(Cam.cam_Main.enabled);
		Lazor leader = Scene.System.Leader;
		// With no target the camera sits 0.4 units along the leader's aim from its origin and
		// looks along that aim.
		Near(leader.GetOrigin() + leader.GetAim() * 0.4f, Cam.position);
		Near(leader.GetAim(), Cam.forward);

		Host.Act("click:Targets (6)");
		Target("Target Probe");
		Assert.True(Host.Shows("Target Probe"));
		Assert.Equal("300 m", Host.After("Distance: "));
		Assert.Equal("Kerbin", Host.After("SoI: "));
		foreach (string row in new[] { "Apoapsis: ", "Periapsis: ", "Period: ", "Eccentricity: ", "Inclination: " }) Assert.True(Host.Shows(row), row);
		// Once the probe is targeted, the camera moves to 12 units below the probe's world
		// position.
		Near(Scene.Probe.transform.position - Vector3.up * 12, Cam.position);
	}

	[Fact]
	public void BodyRowsFollowTheBody()
	{
		Host.Start();
		Host.Act("click:Target Cam", "click:Targets (6)");
		Target("Mun");
		Assert.True(Host.Shows("the Mun"));
		Assert.Equal("200.00 km", Host.After("Radius: "));
		Assert.Equal("6.514e+10 m³/s²", Host.After("GM: "));
		Assert.Equal("No", Host.After("Atmosphere: "));
		// A body without atmosphere drops both the height and the sea-level pressure rows.
		Assert.False(Host.Shows("Atmosphere Height: ") || Host.Shows("Pressure (ASL): "));
		Assert.Equal("Yes", Host.After("Tidally Locked: "));
		Assert.Equal("1d 14:36:24", Host.After("Rotation Period: "));
		Assert.Equal("542.5 m/s", Host.After("Orbit Speed: "));
		Transform mun = LazorGlobals.GetMapBody("Mun");
		// For a body, the space camera stands 160 units back along its own forward from the Mun's
		// map transform.
		Near(mun.position - Cam.cam_Space.transform.forward * 160, Cam.cam_Space.transform.position);

		Target("Kerbin");
		Assert.Equal("69.08 km", Host.After("Atmosphere Height: "));
		Assert.Equal("1.0000 atm", Host.After("Pressure (ASL): "));
		Assert.Equal("9285.0 m/s", Host.After("Orbit Speed: "));

		Target("Sun");
		Assert.True(Host.Shows("Pressure (ASL): "));
		Assert.False(Host.Shows("Orbit Speed: ") || Host.Shows("Atmosphere Height: "));
	}

	[Fact]
	public void ModeGridAndZoom()
	{
		Host.Start();
		Host.Act("click:Target Cam", "click:Grayscale");
		Assert.True(Host.Shows("(Normal) (Sepia) *Grayscale*"));
		Assert.Equal("Hidden/Grayscale Effect", CameraFilter.Material(CameraModes.Grayscale).shader.name);
		Assert.NotNull(CameraFilter.Material(CameraModes.Grayscale).GetTexture("_RampTex"));
		Assert.Equal("Hidden/Sepiatone Effect", CameraFilter.Material(CameraModes.Sepia).shader.name);

		Host.Act("mouse:100,600", "wheel:-1");	// the wheel zooms only with a target
		Assert.Equal(60f, Cam.cam_Main.fov);
		// Each zoom unit narrows the field of view by 4.99°, so a typed 2 gives 60 − 9.98 =
		// 50.02°.
		Host.Act("type:<-- 0.00 -->=2");
		Assert.Equal(60 - 2 * 4.99f, Cam.cam_Main.fov, 3);

		Host.Act("click:Targets (6)");
		Target("Target Probe");
		Host.Act("wheel:-1");	// both GUI passes of the frame take the notch
		Assert.True(Host.Shows("<-- 3.00 -->"));
		Assert.Equal(60 - 3 * 4.99f, Cam.cam_Space.fov, 3);
		Host.Act("mouse:100,300", "wheel:-1");	// below the view
		Assert.True(Host.Shows("<-- 3.00 -->"));
		// From 3.00, three notches the other way bring the zoom back to 0 and the main camera back
		// to 60°.
		Host.Act("mouse:100,600", "wheel:1", "wheel:1", "wheel:1");
		Assert.True(Host.Shows("<-- 0.00 -->"));
		Assert.Equal(60f, Cam.cam_Main.fov);
	}
}
