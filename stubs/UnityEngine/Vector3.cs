// Stand-in for the Unity engine: Vector3, a 3D vector (left-handed: x right, y up, z forward).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		// A vector this small normalizes to zero.
		const float kNormalizeEpsilon = 1e-05f;

		public Vector3 normalized
		{
			get
			{
				float mag = magnitude;
				if (mag > kNormalizeEpsilon) return this / mag;
				return zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		// t is clamped to [0, 1].
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Treats the vectors as directions: turns a toward b by the fraction t of the angle between
		// them, and interpolates the magnitude linearly. t is clamped to [0, 1].
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float magA = a.magnitude;
			float magB = b.magnitude;
			if (magA < kNormalizeEpsilon || magB < kNormalizeEpsilon) return Lerp(a, b, t);
			Vector3 dirA = a / magA;
			Vector3 dirB = b / magB;
			float angle = (float)Math.Acos(Mathf.Clamp(Dot(dirA, dirB), -1f, 1f));
			return RotateDirection(dirA, dirB, angle * t) * (magA + (magB - magA) * t);
		}

		// Turns current toward target by at most maxRadiansDelta (landing on target's direction,
		// not past it) while its magnitude moves toward target's by at most maxMagnitudeDelta.
		// A negative maxRadiansDelta turns away, up to the opposite direction.
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float magA = current.magnitude;
			float magB = target.magnitude;
			if (magA < kNormalizeEpsilon || magB < kNormalizeEpsilon)
				return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 dirA = current / magA;
			Vector3 dirB = target / magB;
			float angle = (float)Math.Acos(Mathf.Clamp(Dot(dirA, dirB), -1f, 1f));
			float turn = Math.Max(Math.Min(maxRadiansDelta, angle), angle - (float)Math.PI);
			float mag = MoveTowards(magA, magB, maxMagnitudeDelta);
			return RotateDirection(dirA, dirB, turn) * mag;
		}

		// Turns the unit vector from by angle radians in the plane toward the unit vector to. When the
		// two are (nearly) parallel or opposite, any axis perpendicular to from is used.
		static Vector3 RotateDirection(Vector3 from, Vector3 to, float angle)
		{
			Vector3 axis = Cross(from, to);
			float axisMag = axis.magnitude;
			if (axisMag < 1e-6f)
			{
				if (angle == 0f) return from;
				axis = Cross(from, Math.Abs(from.x) < 0.9f ? right : up);
				axisMag = axis.magnitude;
			}
			axis = axis / axisMag;
			// Rodrigues: from is perpendicular to axis.
			Vector3 perp = Cross(axis, from);
			return from * (float)Math.Cos(angle) + perp * (float)Math.Sin(angle);
		}

		static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float dist = d.magnitude;
			if (dist <= maxDistanceDelta || dist == 0f) return target;
			return current + d / dist * maxDistanceDelta;
		}

		static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		// Approximate, as in Unity: equal when the difference is shorter than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}
	}
}
