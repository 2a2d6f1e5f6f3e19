/*
 * Tests achievements through the example flight scene: each test starts on a fresh plug-in root,
 * drives frames with Host.Act and checks both the panel lines and the files under PluginData. The
 * tests cover the altitude threshold for space, the landing, return and periapsis rules for each
 * body, and whether achievements.txt and counters.txt are read back at the next start. A malformed
 * achievements file is logged and gives zero completions, while the counters still load.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementsTests
{
	[Fact]
	public void ReachingSpaceCompletesAchievement()
	{
		Host.Start();
		Host.Act("click:Achievements");
		Assert.Equal("0 / 10", Host.After("Completed: "));
		foreach (string body in new[] { "[Sun (0/3)]", "[Kerbin (0/4)]", "[Mun (0/3)]" }) Assert.True(Host.Shows(body), body);
		// Exactly 70000 is not enough; only an altitude above it completes Kerbin's space
		// achievement.
		string log = Host.Logged("altitude:70000");
		Assert.DoesNotContain("Achievement completed", log);
		log = Host.Logged("altitude:70001");
		Assert.Contains("Achievement completed: Reached space with the vessel Lazor Carrier]", log);
		Assert.Contains("[Sound] Brametro/Sounds/achievement", log);
		Assert.Equal("1 / 10", Host.After("Completed: "));
		Assert.True(Host.Shows("[Kerbin (1/4)]"));
		Assert.StartsWith("Kerbin#5#", File.ReadAllText(Host.PluginFile("achievements.txt")));
		Assert.DoesNotContain("Achievement completed", Host.Logged("altitude:60000", "altitude:80000"));	// once only
	}

	[Fact]
	public void LandedReturnAndOrbitRules()
	{
		Host.Start();
		Host.Act("click:Achievements", "situation:LANDED");	// landing at Kerbin completes nothing
		Assert.Equal("0 / 10", Host.After("Completed: "));
		Host.Act("situation:FLYING", "soi:Mun", "situation:LANDED");
		Assert.True(Host.Shows("[Mun (1/3)]"));
		Assert.True(Host.Shows("   Return (progress)"));
		Host.Act("situation:FLYING", "soi:Kerbin");
		Assert.True(Host.Shows("[Mun (1/3)]"));	// not back on the ground yet
		string log = Host.Logged("situation:LANDED");
		Assert.Contains("Achievement completed: Returned from Mun with the vessel Lazor Carrier]", log);
		Assert.True(Host.Shows("[Mun (2/3)]"));
		Assert.False(Host.Shows("   Return (progress)"));

		Host.Act("situation:ORBITING", "pe:69000");	// Pe still in the atmosphere
		Assert.True(Host.Shows("[Kerbin (0/4)]"));
		Host.Act("pe:70000");
		Assert.True(Host.Shows("[Kerbin (1/4)]"));
		Host.Act("pe:900", "soi:Mun");	// no atmosphere: 1 km above the surface
		Assert.True(Host.Shows("[Mun (2/3)]"));
		Host.Act("pe:1001");
		Assert.True(Host.Shows("[Mun (3/3)]"));
		Assert.Equal("4 / 10", Host.After("Completed: "));
	}

	[Fact]
	public void CountersAndFilesAreReadBackAtTheNextStart()
	{
		Host.Start();
		// S-D on the craft's own vessel, confirmed with Yes, destroys it with its kerbal, so each
		// counter reaches one and counters.txt holds both joined by #.
		Host.Act("click:Achievements", "altitude:80000", "click:Targets (6)", "click:Lazor Carrier", "click:S-D", "click:Yes");
		Assert.Equal("1", Host.After("Kerbals Killed:"));
		Assert.Equal("1", Host.After("Vessels Destroyed:"));
		Assert.Equal("1#1", File.ReadAllText(Host.PluginFile("counters.txt")).Trim());

		// Restart rebuilds the scene on the same root, so only what the plug-in wrote to disk
		// carries over; its output is captured and dropped.
		Host.Logged(() => { Host.Restart(); Host.Act("click:Achievements"); });
		Assert.Equal("1 / 10", Host.After("Completed: "));
		Assert.True(Host.Shows("[Kerbin (1/4)]"));
		Assert.Equal("1", Host.After("Kerbals Killed:"));
		Scene.Probe.Die();	// an uncrewed vessel: no kerbal
		Host.Act("1");
		Assert.Equal("1", Host.After("Kerbals Killed:"));
		Assert.Equal("2", Host.After("Vessels Destroyed:"));

		// The date field cannot be parsed, so loading logs a FormatException under the [LAZOR]
		// prefix; the panel still opens with nothing completed.
		File.WriteAllText(Host.PluginFile("achievements.txt"), "Kerbin#5#not a date#0#X\n");
		string log = Host.Logged(() => { Host.Restart(); Host.Act("click:Achievements"); });
		Assert.Contains("[LAZOR] System.FormatException", log);
		Assert.True(Host.Shows("== Achievements =="));
		Assert.Equal("0 / 10", Host.After("Completed: "));
		Assert.Equal("2", Host.After("Vessels Destroyed:"));
	}
}
