using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's flight scene, under a fresh KSP root with the plug-in's PluginData copied in.
static class Host
{
	public static string Root;

	public static void Start()
	{
		// A fresh folder for each start, so files saved by an earlier test are never read back;
		// paths below are joined to it by plain concatenation, hence the trailing slash.
		Root = Path.Combine(Path.GetTempPath(), "lazor-" + Guid.NewGuid().ToString("N")) + "/";
		string data = "GameData/Brametro/Plugins/PluginData/Brametro/";
		Directory.CreateDirectory(Root + data);
		// Walks up from the test binaries' folder until one holds the plug-in's data folder.
		string repo = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(repo, data))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
		File.Copy(Path.Combine(repo, data, "ramp_grayscale.png"), Root + data + "ramp_grayscale.png");
		KSPUtil.ApplicationRootPath = Root;
		Restart();
	}

	// User or host actions as the example takes them, one frame each.
	public static void Act(params string[] actions)
	{
		foreach (string a in actions) Scene.Act(a);
	}

	// The next start of the flight scene on the same KSP root (the plug-in's files stay).
	public static void Restart()
	{
		Scene.Build();
		// One frame, so the panel is drawn before anything is asserted.
		Player.Frame();
	}

	// What the program printed while the actions ran.
	public static string Logged(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// Console output is restored even when the actions throw.
		try { run(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	public static string Logged(params string[] actions) { return Logged(() => Act(actions)); }

	/// <summary>
	/// Only an exact match of a whole drawn line counts.
	/// </summary>
	public static bool Shows(string line) { return UserInput.Lines.Contains(line); }

	// The line drawn after the first one equal to label.
	public static string After(string label) { return UserInput.Lines.SkipWhile(l => l != label).Skip(1).FirstOrDefault(); }

	public static string PluginFile(string name) { return Root + "GameData/Brametro/Plugins/PluginData/Brametro/" + name; }
}
