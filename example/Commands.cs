// The typed commands of the example: frames, keys, the pointer, a swipe, UI button taps, a tap on
// the next ad, and what is on screen and saved (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "frames": Frames(int.Parse(words[1])); break;
			case "key":
				Input.SetKey(Key(words[1]), true);
				Frames(1);
				Input.SetKey(Key(words[1]), false);
				Frames(1);
				break;
			case "hold": Input.SetKey(Key(words[1]), true); break;
			case "release": Input.SetKey(Key(words[1]), false); break;
			case "press": Press(words[1]); break;
			case "lift": Input.SetPointer(false, Input.mousePosition); break;
			case "swipe": Swipe(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
			case "tapad": StartApp.StartAppWrapper.tapsNextAd = true; break;
			case "show": Show(); break;
			case "prefs":
				foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " " + pref.Value);
				break;
			default: Console.WriteLine("? unknown command " + words[0]); break;
		}
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.HasQuit; i++) Host.Frame();
	}

	private static KeyCode Key(string name) => Enum.Parse<KeyCode>(name);

	private static GameObject Active(string name) => Host.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

	/// <summary>
	/// Holds the pointer on the screen point of the named active object.
	/// </summary>
	private static void Press(string name)
	{
		GameObject target = Active(name);
		if (target == null) Console.WriteLine("? no active " + name);
		else Input.SetPointer(true, Camera.main.WorldToScreenPoint(target.transform.position));
	}

	/// <summary>
	/// One touch that begins mid-screen, moves dx pixels sideways and ends, a frame each.
	/// </summary>
	private static void Swipe(float dx)
	{
		Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = start });
		Frames(1);
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(start.x + dx, start.y) });
		Frames(1);
		Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(start.x + dx, start.y) });
		Frames(1);
		Input.SetTouches();
	}

	/// <summary>
	/// A UI button tap: calls the public method on the first active game script that declares it.
	/// </summary>
	private static void Click(string method, string argument)
	{
		foreach (MonoBehaviour script in Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
			.Where(s => s.GetType().Assembly == typeof(StartController).Assembly))
		{
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m == null) continue;
			object[] args = m.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			m.Invoke(script, args);
			return;
		}
		Console.WriteLine("? nothing on screen answers " + method);
	}

	/// <summary>
	/// The scene, then each active object: name, position, z rotation, scale, a Text's text and
	/// whether its sound or particles play.
	/// </summary>
	private static void Show()
	{
		Console.WriteLine("scene " + Host.SceneName);
		foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
		{
			Transform t = o.transform;
			string line = o.name + " (" + Number(t.position.x) + ", " + Number(t.position.y) + ") rot " + Number(t.eulerAngles.z) + " scale " + Number(t.localScale.x);
			Text text = o.GetComponent<Text>();
			if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
			if (o.GetComponent<AudioSource>()?.isPlaying == true || o.GetComponent<ParticleSystem>()?.isPlaying == true) line += " playing";
			Console.WriteLine(line);
		}
	}

	private static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
