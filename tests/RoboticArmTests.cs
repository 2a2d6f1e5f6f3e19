/*
 * Checks the Buran arm through its on-screen arrow buttons, comparing the Unity transforms in
 * Scene.Arm with the angles the LazorRoboticArmBuran module stores. Buttons are held with
 * "repeat:" actions, and the tests cover joint limits, charge cost, precision mode and restoring
 * the model from stored angles.
 */
using System;
using Brametro;
using UnityEngine;
using Xunit;

public class RoboticArmTests
{
	static LazorRoboticArmBuran Module { get { return Scene.Arm.robotArm; } }
	static double Charge { get { return Scene.Tank.Resources["ElectricCharge"].amount; } }
	static void Near(float expected, float actual, float within = 0.01f) { Assert.InRange(actual, expected - within, expected + within); }

	[Fact]
	public void HoldingAnArrowTurnsTheBaseToItsLimit()
	{
		Host.Start();
		Host.Act("1");
		Assert.Equal("[Ͼ]", Host.After("== Buran Cam =="));
		// At the 0.15° per repeat seen in the charge test, 700 repeats would turn 105°, so reading
		// only 90° shows the limit stopped the base.
		Host.Act("repeat:◄#2:700", "1");
		Near(90f, Scene.Arm.tBase.localEulerAngles.y, 0.15f);
		Near(Scene.Arm.tBase.localEulerAngles.y, Module.tBase.y);
		float limit = Scene.Arm.tBase.localEulerAngles.y;
		Host.Act("repeat:◄#2:10", "1");
		Assert.Equal(limit, Scene.Arm.tBase.localEulerAngles.y);
	}

	[Fact]
	public void EachJointStopsAtItsLimit()
	{
		Host.Start();
		// Limits are Unity local Euler angles in 0–360, so a turn the negative way reads as 360
		// minus its size, for example 270 for -90°.
		var joints = new (string button, Func<float> angle, float limit)[]
		{
			("►#2", () => Scene.Arm.tBase.localEulerAngles.y, 270f),
			("▲#2", () => Scene.Arm.tShoulderLong.localEulerAngles.x, 320f),
			("▲#4", () => Scene.Arm.tArmWrist.localEulerAngles.x, 270f),
			("▼#4", () => Scene.Arm.tArmWrist.localEulerAngles.x, 90f),
			("◄#3", () => Scene.Arm.tArmWristLong.localEulerAngles.z, 270f),
		};
		foreach (var j in joints)
		{
			Host.Act("repeat:" + j.button + ":1300", "1");
			Near(j.limit, j.angle(), 0.15f);
		}
		// The elbow turns past its hinge: it stops 105° on, where Unity's angles read (75, 180, 180).
		Host.Act("repeat:▼#3:800", "1");
		Near(75f, Scene.Arm.tElbowLong.localEulerAngles.x, 0.15f);
		Near(180f, Scene.Arm.tElbowLong.localEulerAngles.y);
	}

	[Fact]
	public void MovementIsPaidWithChargeAndSlowedByPrecision()
	{
		Host.Start();
		// Ten repeats cost 0.01 charge each, leaving 999.9, and turn 1.5°; in precision mode the
		// next ten add only 0.2°, and with no charge neither the arm nor the module moves past
		// 1.7°.
		Host.Act("1", "repeat:◄#2:10", "1");
		Near(1.5f, Scene.Arm.tBase.localEulerAngles.y);
		Assert.Equal(1000 - 10 * 0.01, Charge, 6);
		Host.Act("precision", "repeat:◄#2:10", "1");
		Near(1.7f, Scene.Arm.tBase.localEulerAngles.y);
		Host.Act("charge:0", "repeat:◄#2:10", "1");
		Near(1.7f, Scene.Arm.tBase.localEulerAngles.y);
		Near(1.7f, Module.tBase.y);
	}

	[Fact]
	public void InitializePutsTheJointsAtTheModuleAngles()
	{
		Host.Start();
		Host.Act("1", "repeat:◄#2:100", "repeat:▲#4:50", "2");
		Vector3 turned = Scene.Arm.tBase.localEulerAngles, wrist = Scene.Arm.tArmWrist.localEulerAngles;
		// As after loading a save: the model comes back straight, the module holds the saved angles.
		foreach (Transform t in new[] { Scene.Arm.tBase, Scene.Arm.tArmWrist, Scene.Arm.tElbowLong })
			t.localRotation = Quaternion.identity;
		// The elbow was never turned by a button, so reading 300° afterwards can only come from
		// Initialize copying the module's value onto the transform; the untouched shoulder stays
		// at 0.
		Module.tElbowLong = new Vector3(300f, 0f, 0f);
		Module.Initialize(Scene.Arm);
		Near(turned.y, Scene.Arm.tBase.localEulerAngles.y);
		Near(wrist.x, Scene.Arm.tArmWrist.localEulerAngles.x);
		Near(300f, Scene.Arm.tElbowLong.localEulerAngles.x);
		Near(0f, Scene.Arm.tShoulderLong.localEulerAngles.x);
	}
}
