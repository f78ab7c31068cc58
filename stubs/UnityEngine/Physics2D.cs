// Stand-in for the Unity engine's camera and 2D physics (Camera, Rigidbody2D, Collider2D,
// Collision2D, RaycastHit2D, WheelJoint2D, JointMotor2D, Physics2D): plain boxes with no gravity or
// rotation. Host moves the bodies and reports new overlaps.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera with a half-height of 5 units on the 1280x720 screen.
	/// </summary>
	public class Camera : Component
	{
		private const float HalfHeight = 5f;
		private static float HalfWidth => HalfHeight * Screen.width / Screen.height;

		/// <summary>
		/// The first active camera.
		/// </summary>
		public static Camera main => Host.Active<Camera>().FirstOrDefault();

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * HalfWidth) + 0.5f, (p.y - c.y) / (2f * HalfHeight) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * HalfWidth, c.y + (v.y - 0.5f) * 2f * HalfHeight, c.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	/// <summary>
	/// A body that moves by its velocity each physics step; it neither falls nor turns.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public Vector2 centerOfMass;

		public void AddTorque(float torque)
		{
		}
	}

	/// <summary>
	/// A box centred on its object, of the size the host gives it.
	/// </summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal bool Contains(Vector2 p) =>
			Mathf.Abs(p.x - transform.position.x) * 2f <= size.x && Mathf.Abs(p.y - transform.position.y) * 2f <= size.y;

		internal bool Overlaps(Collider2D o) =>
			Mathf.Abs(transform.position.x - o.transform.position.x) * 2f < size.x + o.size.x
			&& Mathf.Abs(transform.position.y - o.transform.position.y) * 2f < size.y + o.size.y;
	}

	public class Collision2D
	{
		public Collision2D(GameObject other) => gameObject = other;

		public GameObject gameObject { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	/// <summary>
	/// A wheel of radius 0.5 whose motor (degrees per second, negative forward) rolls its body.
	/// </summary>
	public class WheelJoint2D : Component
	{
		internal const float Radius = 0.5f;

		public JointMotor2D motor { get; set; }
	}

	public static class Physics2D
	{
		/// <summary>
		/// The active colliders that contain the origin, in creation order (the scripts cast with a
		/// zero direction only).
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
			Host.Active<Collider2D>().Where(c => c.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
	}
}
