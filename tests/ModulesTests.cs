/*
 * Tests the missile and turret modules against the Probe vessel, set as the target. A released
 * missile is steered by torque toward it, and proximity detonation follows the typed range, capped
 * at the warhead's maximum. The turret aims at the target or, without one, at the leader lazor's
 * hit point, and fires from the Fire button or from the mouse in mouse look.
 */
using System;
using System.IO;
using System.Linq;
using Brametro;
using UnityEngine;
using Xunit;

public class ModulesTests
{
	static void TargetProbe() { Host.Act("click:Targets (6)", "click:Target Probe", "click:Target", "click:Targets (6)"); }

	[Fact]
	public void ReleasedMissileIsSteeredTowardTheTarget()
	{
		Host.Start();
		// The probe hovers 300 m ahead and 300 m to the right of the missile's nose; the missile flies at 100 m/s.
		Scene.Probe.transform.position += new Vector3(0, 0, 300);
		Scene.Probe.orbit.vel = Scene.Kerbin.getRFrmVel(Scene.Probe.transform.position);
		Host.Act("click:Modules");
		Assert.True(Host.Shows("[ ] Lazor Missile (T2)") && Host.Shows("[ ] Lazor Turret (T1)"));
		TargetProbe();
		Host.Act("click:Lazor Missile (T2)", "2");
		Rigidbody rb = Scene.Missile.rigidbody;
		Assert.Equal(Vector3.zero, rb.torque);	// still on the craft
		Host.Act("stage");
		Vector3 first = rb.torque;
		Host.Act("1");
		Vector3 toTarget = Scene.Probe.transform.position - Scene.Missile.transform.position;
		// A torque turns the nose axis in the direction of torque × nose, so a positive dot
		// product with the line to the target means the missile is turning toward it.
		Assert.True(Vector3.Dot(Vector3.Cross(rb.torque, Scene.Missile.transform.up), toTarget) > 0, rb.torque.ToString());
		Assert.NotEqual(first, rb.torque);	// pushed again
		// Clicking the module again switches it off, and the torque is no longer updated.
		Host.Act("click:Lazor Missile (T2)", "1");
		Vector3 off = rb.torque;
		Host.Act("2");
		Assert.Equal(off, rb.torque);
	}

	[Fact]
	public void ProximityDetonationWithinTheTypedRange()
	{
		Host.Start();
		// 30 m above the missile, between the 20 m and 40 m ranges typed below.
		Scene.Probe.transform.position = Scene.Missile.transform.position + new Vector3(0, 30, 0);
		Host.Act("click:Modules", "click:Lazor Missile (T2)", "click:Proximity Detonation", "type:50=999");
		Assert.Equal("<50>", Host.After("Range: "));	// clamped to the warhead's maximum
		Host.Act("type:50=20", "type:20=abc");
		Assert.Equal("<20>", Host.After("Range: "));	// not a number: unchanged
		TargetProbe();
		string log = Host.Logged("stage", "3");
		Assert.DoesNotContain("DETONATE", log);	// 30 m away, outside 20 m
		log = Host.Logged("type:20=40", "2");
		Assert.Contains("DETONATE 30", log);
		Assert.Contains("[Part] Lazor Missile exploded", log);
		Assert.True(Scene.Missile == null);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Spark>().Length);
	}

	[Fact]
	public void TurretAimsAtTheTargetAndFires()
	{
		Host.Start();
		Lazor beam = ((LazorTriggerContinous)Scene.Turret.Modules["LazorTriggerContinous"]).Lazor;
		Host.Act("click:Modules", "click:Lazor Turret (T1)", "1");
		Assert.False(beam.isOn);
		// No target: at the leader's hit point, the probe ahead.
		Assert.True(Scene.System.Leader.LazorIsHittingSomething);
		Assert.True(Vector3.Angle(beam.GetAim(), Scene.System.Leader.GetHitPoint() - Scene.Turret.transform.position) < 0.01f);
		Scene.Probe.transform.position += new Vector3(0, 0, 100);
		TargetProbe();
		Host.Act("repeat:Fire:2", "1");
		Assert.True(Vector3.Angle(beam.GetAim(), Scene.Probe.transform.position - Scene.Turret.transform.position) < 0.01f);
		// With the probe 100 m farther ahead, the beam hits it and not its own vessel.
		Assert.True(beam.isOn && beam.LazorIsHittingSomething && !beam.LazorIsHittingOwnVessel);
		Host.Act("2");
		Assert.False(beam.isOn);
		// Mouse look: the left button fires; key 1 leaves it.
		Host.Act("click:Toggle MouseLook", "press:0", "2");
		Assert.True(beam.isOn);
		// Key 1 leaves mouse look and clears SunbeamLock, and with the button up the beam stops.
		Host.Act("hold:Alpha1", "release:Alpha1", "unpress:0", "2");
		Assert.False(Scene.System.SunbeamLock);
		Assert.False(beam.isOn);
		Assert.False(Host.Shows("[x] Toggle MouseLook"));
	}
}
