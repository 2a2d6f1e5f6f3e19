/*
 * Tests the main Lazor System panel. Its tab buttons toggle their windows, and a tab window can be
 * undocked to a free position and docked back beside the panel. Tab state survives
 * onFlightStateSave and onFlightStateLoad into a newly built system. With no subsystems the
 * subsystem tab is disabled, and the panel is drawn only for its own vessel or a kerbal on EVA.
 */
using System.Collections.Generic;
using Brametro;
using UnityEngine;
using Xunit;

public class MainPanelTests
{
	[Fact]
	public void PanelOpensAndClosesTabs()
	{
		Host.Start();
		Assert.True(Host.Shows("== Lazor System =="));
		foreach (string tab in new[] { "[Parameters]", "[Subsystems (1)]", "[Targets (6)]", "[Target Cam]", "[Modules]", "[Achievements]" })
			Assert.True(Host.Shows(tab), tab);
		Host.Act("click:Parameters");
		Assert.True(Host.Shows("== Parameters =="));
		Host.Act("click:Parameters");
		Assert.False(Host.Shows("== Parameters =="));
	}

	[Fact]
	public void HeaderUndocksDocksAndCloses()
	{
		Host.Start();
		GUItab tab = Scene.System.guiParameters;
		Host.Act("click:Parameters", "click:Undock");
		Assert.False(tab.docked);
		// The position is set directly, because the test has no way to drag a window.
		tab.windowPos = new Rect(400, 300, 200, 100);
		Host.Act("1");
		Assert.True(Host.Shows("[Dock]"));
		Assert.Equal(400f, tab.windowPos.x);	// undocked: the window stays where it was put
		Host.Act("click:Dock");
		Assert.True(tab.docked);
		// Docking puts the window's left edge on the panel's right edge.
		Assert.Equal(Scene.System.guiController.panelPos.xMax, tab.windowPos.x);	// docked beside the panel
		Host.Act("click:X");
		Assert.False(tab.open);
		Assert.False(Host.Shows("== Parameters =="));
	}

	[Fact]
	public void StateIsSavedAndLoadedOnANewSystem()
	{
		Host.Start();
		Host.Act("click:Parameters", "click:Undock", "click:Targets (6)");
		Scene.System.guiParameters.windowPos = new Rect(400, 300, 220, 150);
		// The save fills this dictionary; the second Host.Start builds a new system that knows
		// only what onFlightStateLoad then gives it.
		var data = new Dictionary<string, KSPParseable>();
		Scene.System.onFlightStateSave(data);
		Host.Start();
		LazorSystem s = Scene.System;
		Assert.False(s.guiParameters.open);
		s.onFlightStateLoad(data);
		// One frame is needed before the loaded state is drawn.
		Host.Act("1");
		Rect r = s.guiParameters.windowPos;
		Assert.Equal(new[] { 400f, 300f, 220f, 150f }, new[] { r.x, r.y, r.width, r.height });
		Assert.True(s.guiParameters.open && !s.guiParameters.docked && s.guiTargets.open && s.guiTargets.docked && !s.guiModules.open);
		Assert.True(Host.Shows("== Parameters ==") && Host.Shows("[Dock]") && Host.Shows("== Targets (6) =="));
	}

	[Fact]
	public void PanelRules()
	{
		Host.Start();
		Scene.System.config.cfgActive.Clear();	// no lazor subsystem: its tab is disabled
		Host.Act("1", "click:Subsystems (0)");
		Assert.True(Host.Shows("[Subsystems (0)] (off)"));
		Assert.False(Scene.System.guiSubSystems.open);
		FlightGlobals.ActiveVessel = Scene.Probe;	// drawn only for its own vessel or a kerbal on EVA
		Host.Act("1");
		Assert.False(Host.Shows("== Lazor System =="));
		FlightGlobals.ActiveVessel = Scene.Eva;
		Host.Act("1");
		Assert.True(Host.Shows("== Lazor System =="));
	}
}
