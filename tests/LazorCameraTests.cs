/*
 * Tests the target camera part. While it is On, the arrows turn its aimer one degree a frame, the
 * sphere, chassis, rotator and lens follow the aim, and ElectricCharge drains each frame. A dead
 * zone keeps the aim at least 55° from the part's -up axis.
 */
using System.Linq;
using Brametro;
using UnityEngine;
using Xunit;

public class LazorCameraTests
{
	static LazorSystemCamera M { get { return (LazorSystemCamera)Scene.Cam.Modules["LazorSystemCamera"]; } }
	static double EC { get { return Scene.Tank.Resources["ElectricCharge"].amount; } }
	static float Off(Vector3 a, Vector3 b) { return Vector3.Angle(a, b); }
	static float Dead { get { return Off(M.aimer.forward, -Scene.Cam.transform.up); } }

	[Fact]
	public void ArrowsTurnTheCameraWhileOn()
	{
		Host.Start();
		Host.Act("click:On", "repeat:▲:5", "type:<-- 0.00 -->=6", "1");
		Assert.True(Host.Shows("[x] On") && Host.Shows("<-- 6.00 -->"));
		PartLazorCam p = Scene.Cam;
		Assert.Equal(5f, Off(M.aimer.forward, p.transform.forward), 2);	// 1° a frame held
		Assert.True(Off(p.partSphere.forward, -M.aimer.forward) < 0.5f);
		Assert.True(Off(p.transform.Find("model/CameraChassy").right, Vector3.Cross(M.aimer.forward, p.transform.up)) < 0.5f);
		Assert.True(Off(p.partRotator.up, M.aimer.up) < 0.5f);
		// Zoom 6 moves the lens back from its starting z by 6/1200 = 0.005.
		Assert.Equal(0.0055644056f - 6f / 1200, p.partLense.localPosition.z, 6);
		// Starting from 1000, each of the seven frames takes 0.1 × 0.02.
		Assert.Equal(1000 - 7 * 0.1 * 0.02, EC, 6);	// the frames since it was switched on
		Camera view = Object.FindObjectsOfType<Camera>().Last(c => c.name.StartsWith("TargetCam Main"));
		Assert.Equal(p.Origin, view.transform.position);
		Assert.True(Off(view.transform.forward, M.aimer.forward) < 0.01f);
	}

	[Fact]
	public void OffNothingTurnsOrDrainsAndTheDeadZoneIsKept()
	{
		Host.Start();
		Quaternion sphere = Scene.Cam.partSphere.rotation;
		// While off, the arrows and Fix are shown disabled and the aim stays 90° from the dead
		// axis.
		Host.Act("repeat:▲:5", "click:Fix", "10");
		Assert.True(Host.Shows("[▲] (off)") && Host.Shows("[ ] Fix (off)"));
		Assert.Equal(90f, Dead, 2);
		Assert.Equal(sphere, Scene.Cam.partSphere.rotation);
		Assert.Equal(1000, EC);

		Host.Act("click:On", "repeat:▼:60", "1");	// 60° toward the part's tail, 25° into the dead zone
		Assert.Equal(55f, Dead, 1);
		Host.Act("repeat:▲:40", "click:Fix", "repeat:▼:60", "1");
		Assert.Equal(55f, Dead, 1);
		Host.Act("click:On", "10");
		// The camera was switched off again, so neither the idle frames nor the arrows draw charge
		// or move the aim.
		double ec = EC;
		Host.Act("repeat:►:5", "10");
		Assert.Equal(ec, EC);
		Assert.Equal(55f, Dead, 1);
	}
}
