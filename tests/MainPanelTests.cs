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
}
