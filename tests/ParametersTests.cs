/*
 * Drives the Parameters window through Host and checks its text against the craft in Scene. Each
 * test starts a fresh host, opens the window with clicks and reads each value by the label before
 * it, so labels must match the window's text exactly. The three tests cover every section, the tab
 * chosen on reopening, and resources and mass after energy use and staging.
 */
using System;
using System.IO;
using Xunit;

public class ParametersTests
{
	[Fact]
	public void ParametersShowTheCraft()
	{
		Host.Start();
		Host.Act("click:Parameters");
		Assert.True(Host.Shows("*Surface* (Orbit)"));
		Assert.Equal("1.00 km", Host.After("Altitude (terrain): "));
		Assert.Equal("100.0 m/s", Host.After("Surface Speed: "));
		Assert.Equal("0° 0' 0\" N", Host.After("Lat: "));
		Assert.Equal("1 / 2", Host.After("Crew: "));
		Host.Act("click:Orbit", "click:Physical Parameters", "click:Resources");
		Assert.Equal("201.4 m/s", Host.After("Orbit Speed: "));
		Assert.Equal("1.00 km", Host.After("Apoapsis: "));
		// Apoapsis equals the 1.00 km altitude and mean anomaly reads 180°, so the craft sits at
		// apoapsis; a periapsis of -597.92 km on a 600 km body puts its low point about 2.08 km
		// from the center.
		Assert.Equal("-597.92 km", Host.After("Periapsis: "));
		Assert.Equal("00:09:13", Host.After("Period: "));
		Scene.Craft.orbit.period = double.PositiveInfinity;	// an escape trajectory
		Host.Act("1");
		Assert.Equal("N/A", Host.After("Period: "));
		Assert.Equal("29.77°", Host.After("Inclination: "));
		Assert.Equal("180.00°", Host.After("Mean Anomaly: "));
		Assert.Equal("8.00 t", Host.After("Mass: "));
		Assert.Equal("5.01 kPa", Host.After("Dynamic Pressure: "));	// ½ρv², ρ 1.0014, v 100
		Assert.Equal("9.78 m/s²", Host.After("Gravity: "));	// GM / r², r 601 km
		Assert.Equal("400.0 / 400.0", Host.After("LiquidFuel: "));	// tank 360 + missile 40
		Assert.Equal("1000.0 / 1000.0", Host.After("ElectricCharge: "));
	}

	[Fact]
	public void ViewFollowsTheSituationEachTimeItOpens()
	{
		Host.Start();
		// The second click closes the window, so the situation changes while it is closed and the
		// third click reopens it on the Orbit tab.
		Host.Act("click:Parameters", "click:Parameters", "situation:ORBITING", "click:Parameters");
		Assert.True(Host.Shows("(Surface) *Orbit*"));
		Host.Act("click:Surface");
		Assert.Equal("1.00 km", Host.After("Altitude (terrain): "));
	}

	[Fact]
	public void ResourcesAndMassFollowTheCraftAndItsStages()
	{
		Host.Start();
		Host.Act("click:Parameters", "click:Physical Parameters", "click:Resources");
		// 5000 per second over one 0.02 s step draws 100, so charge goes from 1000 to 900.
		Scene.System.RequestEnergyDelta(5000);	// one fixed step of 0.02 s
		Host.Act("1");
		Assert.Equal("900.0 / 1000.0", Host.After("ElectricCharge: "));
		Assert.Contains("[Brametro.Events: Stage change on vessel Lazor Carrier]", Host.Logged("stage", "1"));
		Assert.Equal("0", Host.After("Stage: "));
		Assert.Equal("7.00 t", Host.After("Mass: "));
		Assert.Equal("360.0 / 360.0", Host.After("LiquidFuel: "));
	}
}
