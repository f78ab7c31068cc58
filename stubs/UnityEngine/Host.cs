// Stand-in for the Unity player loop: the calls a host (the example, the tests) makes to register
// scenes and run frames, and the frame itself: messages, coroutines, 2D physics and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Game time of one frame before Time.timeScale.
		/// </summary>
		private const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		private static int frame;
		internal static int pendingLevel = -1;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
			public float until;
		}

		public static bool HasQuit { get; internal set; }
		public static string SceneName => Application.loadedLevel < 0 ? "" : scenes[Application.loadedLevel].name;

		/// <summary>
		/// The live objects in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

		/// <summary>
		/// Adds a scene to the build order; its builder creates and wires the scene's objects.
		/// </summary>
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		/// <summary>
		/// Forgets every object, scene, saved pref and input, as a new run of the player.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject o in objects) o.MarkDestroyed();
			objects.Clear();
			scenes.Clear();
			routines.Clear();
			touching.Clear();
			frame = 0;
			pendingLevel = -1;
			HasQuit = false;
			Application.loadedLevel = -1;
			Time.time = 0f;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			PlayerPrefs.DeleteAll();
			Input.Clear();
		}

		/// <summary>
		/// One frame: Awake, Start, FixedUpdate and a physics step while time runs, Update, the
		/// coroutines with OnGUI before those waiting for the end of frame, then a pending level load.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.awoken && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			if (Time.timeScale > 0f)
			{
				foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) Send(b, "FixedUpdate");
				PhysicsStep();
			}
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) Send(b, "Update");

			Resume(false);
			GUI.inOnGUI = true;
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) Send(b, "OnGUI");
			GUI.inOnGUI = false;
			Resume(true);
			Input.EndFrame();
			objects.RemoveAll(o => o.destroyed);

			if (pendingLevel >= 0) LoadLevel();
		}

		/// <summary>
		/// The components of type T on live objects active in the hierarchy, in creation order.
		/// </summary>
		internal static List<T> Active<T>() =>
			objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		/// <summary>
		/// Calls a message method, private or public, if the script has it and is live and active.
		/// </summary>
		private static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			Method(b.GetType(), message)?.Invoke(b, args.Length == 0 ? null : args);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes what it waits for.
		/// </summary>
		private static void Advance(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			r.until = r.wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		/// <summary>
		/// Resumes the coroutines that are due: null waits a frame, WaitForSeconds that much scaled
		/// time; WaitForEndOfFrame resumes in the end-of-frame pass.
		/// </summary>
		private static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed)
				{
					routines.Remove(r);
				}
				else if (endOfFrame ? r.wait is WaitForEndOfFrame
					: !(r.wait is WaitForEndOfFrame) && r.frame < frame && Time.time >= r.until)
				{
					Advance(r);
				}
			}
		}

		/// <summary>
		/// Moves each body by its velocity (its wheel motors set velocity.x), then sends
		/// OnCollisionEnter2D to both sides of each pair of colliders that starts to overlap.
		/// </summary>
		private static void PhysicsStep()
		{
			foreach (Rigidbody2D body in Active<Rigidbody2D>())
			{
				WheelJoint2D[] joints = body.gameObject.GetComponents<WheelJoint2D>();
				if (joints.Length > 0)
				{
					body.velocity.x = -joints.Sum(j => j.motor.motorSpeed) * Mathf.PI / 180f * WheelJoint2D.Radius;
				}
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}

			List<Collider2D> active = Active<Collider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < active.Count; i++)
			{
				for (int j = i + 1; j < active.Count; j++)
				{
					Collider2D a = active[i], b = active[j];
					if (a.gameObject.GetComponentInParent<Rigidbody2D>() == b.gameObject.GetComponentInParent<Rigidbody2D>()
						|| !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			}
			touching = now;

			foreach ((Collider2D a, Collider2D b) in entered)
			{
				foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) Send(m, "OnCollisionEnter2D", new Collision2D(b.gameObject));
				foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) Send(m, "OnCollisionEnter2D", new Collision2D(a.gameObject));
			}
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, then builds the pending scene.
		/// </summary>
		private static void LoadLevel()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject o in objects.Where(o => !o.transform.Root().gameObject.kept)) o.MarkDestroyed();
			objects.RemoveAll(o => o.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
			touching.Clear();
			Application.loadedLevel = index;
			scenes[index].build();
		}
	}
}
