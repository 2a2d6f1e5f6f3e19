// Stand-in for KSP: saved-state values, root path, logging, game database. Not the real game: plain data set by the
// host (the example program / tests). Host behaviour: KSPParseable keeps its value as invariant text;
// GameDatabase.GetAudioClip returns a blank placeholder clip named after the url.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class KSPParseable
{
	public enum Type { VALUE, Bool }
	public string value;

	public KSPParseable(object value, Type type)
	{
		this.value = Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public bool value_bool { get { return bool.Parse(value); } }
}

public class KSPUtil
{
	// Tests point it at a temporary folder.
	public static string ApplicationRootPath = Directory.GetCurrentDirectory() + "/";
}

public class PDebug
{
	public static void Log(object message) { MonoBehaviour.print(message); }
}

public class GameDatabase
{
	public static GameDatabase Instance = new GameDatabase();
	public AudioClip GetAudioClip(string url) { return new AudioClip(url); }
}
