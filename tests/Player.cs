using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A new run of the example on the menu, with what it prints captured, driven by typed commands.
/// </summary>
public static class Player
{
	public static StringWriter Printed { get; private set; }

	public static void Launch(params (string key, int value)[] saved)
	{
		Host.Reset();
		Advertisement.adid = 0;
		foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
		Printed = new StringWriter();
		Console.SetOut(Printed);
		Scenes.Boot();
	}

	public static void Type(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
	}

	/// <summary>
	/// Runs frames until the condition holds, at most a few minutes of game time.
	/// </summary>
	public static void FramesUntil(Func<bool> condition)
	{
		for (int i = 0; i < 10000 && !condition(); i++) Type("frames 1");
		Assert.True(condition());
	}

	public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
	public static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
	public static string Text(string name) => Find(name).GetComponent<Text>().text;
	public static int Pref(string key) => PlayerPrefs.GetInt(key);
	public static Transform At(string name) => Find(name).transform;
	public static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;
	public static int Lines(string line) => Printed.ToString().Split('\n').Count(l => l.TrimEnd() == line);
}
