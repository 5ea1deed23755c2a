// Stand-in for Unity's math types: vectors, quaternions (Euler angles in Unity's z, x, y order),
// Mathf, Rect, Color and Ray.
using System;

namespace UnityEngine
{
	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 right => new(1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public void Normalize () => this = normalized;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 MoveTowards (Vector3 from, Vector3 to, float maxDelta)
		{
			Vector3 d = to - from;
			return d.magnitude <= maxDelta ? to : from + d / d.magnitude * maxDelta;
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new(0, 0, 0, 1);
		public static Quaternion Euler (Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Euler (float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		public static Quaternion Inverse (Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
		public static float Angle (Quaternion a, Quaternion b) => MathF.Acos(MathF.Min(MathF.Abs(Dot(a, b)), 1)) * 2 * Mathf.Rad2Deg;
		public static Quaternion LookRotation (Vector3 forward) => LookRotation(forward, Vector3.up);
		static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		static float Degrees (float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

		static Quaternion Axis (float degrees, float x, float y, float z)
		{
			float h = degrees / Mathf.Rad2Deg / 2;
			return new(x * MathF.Sin(h), y * MathF.Sin(h), z * MathF.Sin(h), MathF.Cos(h));
		}

		public Vector3 eulerAngles => new(Degrees(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

		public static Quaternion operator * (Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// Yaw and pitch turn +z to forward; the roll about it turns +y towards up.
		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			forward = forward.normalized;
			float pitch = -MathF.Asin(forward.y) * Mathf.Rad2Deg, yaw = MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
			Vector3 u = Inverse(Euler(pitch, yaw, 0)) * up;
			return Euler(pitch, yaw, MathF.Atan2(-u.x, u.y) * Mathf.Rad2Deg);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float d = Dot(a, b), s = d < 0 ? -1 : 1, ka = 1 - t, kb = t;
			float angle = MathF.Acos(MathF.Min(d * s, 1));
			if(angle > 1e-3f)
			{
				ka = MathF.Sin(ka * angle) / MathF.Sin(angle);
				kb = MathF.Sin(t * angle) / MathF.Sin(angle);
			}
			kb *= s;
			Quaternion q = new(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
			float n = MathF.Sqrt(Dot(q, q));
			return new(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Abs (float f) => MathF.Abs(f);
		public static float Atan2 (float y, float x) => MathF.Atan2(y, x);
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		// The signed angle from current to target, in -180..180.
		public static float DeltaAngle (float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
	}

	public record struct Rect(float x, float y, float width, float height)
	{
		public bool Contains (Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new(1, 0, 0, 1);
		public static Color yellow => new(1, 1, 0, 1);
		public static Color green => new(0, 1, 0, 1);
		public static Color black => new(0, 0, 0, 1);
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit
	{
		public Vector3 point;
	}
}
