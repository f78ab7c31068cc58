// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour and the coroutine yields). Host runs the frames that send the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null and tests false.
		/// </summary>
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		private static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Destroys a game object with its children and components (the scripts destroy no single
		/// component).
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject g = (GameObject)o;
			g.transform.parent?.children.Remove(g.transform);
			g.MarkDestroyed();
		}

		/// <summary>
		/// The game object's root is kept when another level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).transform.Root().gameObject.kept = true;
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		internal bool kept;
		private bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D>();
		public Camera camera => gameObject.GetComponent<Camera>();
	}

	/// <summary>
	/// Position, z rotation and scale. A child's world position is its parent's plus its local
	/// position; rotation and scale are the object's own.
	/// </summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private float z;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>
		/// Only z turns; it is kept in 0..360.
		/// </summary>
		public Vector3 eulerAngles
		{
			get => new Vector3(0f, 0f, z);
			set => z = ((value.z % 360f) + 360f) % 360f;
		}

		public Vector3 localEulerAngles => eulerAngles;

		public Transform GetChild(int index) => children[index];

		internal Transform Root() => parentTransform == null ? this : parentTransform.Root();

		/// <summary>
		/// Moves along the object's own axes, turned by its z rotation.
		/// </summary>
		public void Translate(Vector3 translation)
		{
			double r = z * Math.PI / 180;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
		}

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) => eulerAngles = new Vector3(0f, 0f, z + eulers.z);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Runs the named coroutine method up to its first yield at once; Host resumes it.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null);
			Host.StartRoutine(this, routine);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame
	{
	}
}
