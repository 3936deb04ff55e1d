// Stand-in for the Unity engine: Quaternion, a rotation (x, y, z imaginary, w real).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Rotation of angle degrees about axis. In Unity's left-handed space a positive angle about
		// up turns forward toward right (clockwise seen from above).
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f) return identity;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Rotates z degrees about z, then x degrees about x, then y degrees about y (Unity's order).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// The Euler angles (degrees, each in [0, 360)) that Euler turns back into this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				double[,] m = Matrix();
				double sx = -m[1, 2];
				if (sx > 1.0) sx = 1.0;
				if (sx < -1.0) sx = -1.0;
				double ax = Math.Asin(sx);
				double ay, az;
				if (Math.Abs(sx) < 0.999999)
				{
					ay = Math.Atan2(m[0, 2], m[2, 2]);
					az = Math.Atan2(m[1, 0], m[1, 1]);
				}
				else
				{
					// Gimbal lock: only y +/- z is defined; put it all in y.
					ay = Math.Atan2(-m[2, 0], m[0, 0]);
					az = 0.0;
				}
				return new Vector3(Wrap360(ax), Wrap360(ay), Wrap360(az));
			}
		}

		static float Wrap360(double radians)
		{
			double d = radians * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0.0) d += 360.0;
			float f = (float)d;
			if (f >= 360f) f = 0f;
			return f;
		}

		// The 3x3 rotation matrix of the normalized quaternion, m[row, col].
		double[,] Matrix()
		{
			double qx = x, qy = y, qz = z, qw = w;
			double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (n > 0.0) { qx /= n; qy /= n; qz /= n; qw /= n; }
			else qw = 1.0;
			double[,] m = new double[3, 3];
			m[0, 0] = 1 - 2 * (qy * qy + qz * qz);
			m[0, 1] = 2 * (qx * qy - qz * qw);
			m[0, 2] = 2 * (qx * qz + qy * qw);
			m[1, 0] = 2 * (qx * qy + qz * qw);
			m[1, 1] = 1 - 2 * (qx * qx + qz * qz);
			m[1, 2] = 2 * (qy * qz - qx * qw);
			m[2, 0] = 2 * (qx * qz - qy * qw);
			m[2, 1] = 2 * (qy * qz + qx * qw);
			m[2, 2] = 1 - 2 * (qx * qx + qy * qy);
			return m;
		}

		// The rotation whose forward (z) axis is along forward and whose up (y) axis is as close to
		// upwards as it can be. A zero forward gives identity.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// upwards is parallel to forward: the shortest turn from (0, 0, 1) to forward.
				return FromTo(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// The shortest rotation taking unit vector a to unit vector b.
		static Quaternion FromTo(Vector3 a, Vector3 b)
		{
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(a, Math.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			Quaternion q = new Quaternion(c.x, c.y, c.z, 1f + d);
			return Normalized(q);
		}

		// The rotation whose matrix has columns right, up, forward (an orthonormal basis).
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalized(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		static Quaternion Normalized(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n < 1e-12f) return identity;
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		// The opposite rotation (the conjugate, as for a unit quaternion).
		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// Linear blend along the shorter way, normalized. t is clamped to [0, 1].
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			float s = 1f - t;
			return Normalized(new Quaternion(a.x * s + b.x * t, a.y * s + b.y * t, a.z * s + b.z * t, a.w * s + b.w * t));
		}

		// Spherical blend along the shorter way at constant angular speed. t is clamped to [0, 1].
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalized(a);
			b = Normalized(b);
			double cos = Dot(a, b);
			if (cos < 0.0)
			{
				cos = -cos;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			double wa, wb;
			if (cos > 0.9999)
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double angle = Math.Acos(cos);
				double sin = Math.Sin(angle);
				wa = Math.Sin((1.0 - t) * angle) / sin;
				wb = Math.Sin(t * angle) / sin;
			}
			return Normalized(new Quaternion(
				(float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb),
				(float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)));
		}

		// Composition: (a * b) * v == a * (b * v), i.e. b is applied first.
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates the point (the quaternion is taken as given, not normalized, as in Unity).
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
