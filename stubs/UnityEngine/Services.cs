// Stand-in for the Unity engine's services (Time, Input, Screen, Application, PlayerPrefs, Debug,
// audio, particles, textures and GUI): time and input come from Host, prefs are kept in memory,
// nothing is drawn or heard, and what a device would show is printed as a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved, Ended }
	public enum RuntimePlatform { Android }
	public enum TextAnchor { LowerCenter }
	public enum TextureFormat { RGB24 }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// Keys, the pointer and touches as the host sets them; a key is down in the first frame it is
	/// held and up in the first frame after it is let go.
	/// </summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		private static bool pointerHeld;

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
		public static bool GetMouseButton(int button) => pointerHeld;

		/// <summary>
		/// "Horizontal" is +1 while RightArrow is held and -1 while LeftArrow is.
		/// </summary>
		public static float GetAxis(string axisName) =>
			axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f) : 0f;

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else held.Remove(key);
		}

		public static void SetPointer(bool down, Vector3 screenPoint)
		{
			pointerHeld = down;
			mousePosition = screenPoint;
		}

		public static void SetTouches(params Touch[] current) => touches = current;

		internal static void EndFrame()
		{
			heldBefore.Clear();
			heldBefore.UnionWith(held);
		}

		internal static void Clear()
		{
			held.Clear();
			heldBefore.Clear();
			SetPointer(false, Vector3.zero);
			touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static RuntimePlatform platform => RuntimePlatform.Android;

		/// <summary>
		/// The level loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			int index = Host.SceneIndex(name);
			if (index < 0) Debug.Log("Level '" + name + "' is not in the build");
			else LoadLevel(index);
		}

		public static void LoadLevel(int index) => Host.pendingLevel = index;

		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Host.HasQuit = true;
		}
	}

	public static class PlayerPrefs
	{
		private static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();

		public static IReadOnlyDictionary<string, int> All => saved;

		public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static bool HasKey(string key) => saved.ContainsKey(key);
		public static void DeleteAll() => saved.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
	}

	public class Texture
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>
	/// A picture of a size; no pixels are read or kept.
	/// </summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	/// <summary>
	/// Draws nothing, but as in Unity its calls are refused outside the host's OnGUI pass.
	/// </summary>
	public static class GUI
	{
		internal static bool inOnGUI;

		public static void Label(Rect position, string text) => Check();

		public static void DrawTexture(Rect position, Texture image) => Check();

		private static void Check()
		{
			if (!inOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
		}
	}
}
