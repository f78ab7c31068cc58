// Stand-in for the Unity engine's math types (Vector2, Vector3, Rect, Mathf, Random): only what the
// game's scripts call.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 left => new Vector3(-1f, 0f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		/// <summary>
		/// Moves toward the target over this frame, reaching it after smoothTime seconds; a smooth
		/// time of 0 arrives at once.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// Each frame closes the fraction deltaTime/smoothTime of the remaining gap, capped at
			// all of it: with deltaTime 0.02 and smoothTime 0.1 that is 20%. Unlike Unity, whose
			// SmoothDamp is a damped spring driven by currentVelocity, this stub ignores the
			// velocity passed in.
			float step = smoothTime <= 0f ? 1f : Mathf.Clamp(Time.deltaTime / smoothTime, 0f, 1f);
			Vector3 next = current + (target - current) * step;
			currentVelocity = Time.deltaTime > 0f ? (next - current) / Time.deltaTime : zero;
			return next;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Abs(float f) => System.Math.Abs(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int FloorToInt(float f) => (int)System.Math.Floor(f);
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// An integer from min up to but not including max.
		/// </summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
