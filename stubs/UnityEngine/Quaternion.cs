// Stand-in for UnityEngine.Quaternion: a rotation as a unit quaternion.
using System;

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

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// The conjugate, as in Unity (rotations are unit quaternions).
		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		// Degrees; Unity applies z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Mathf.Deg2Rad * 0.5;
			double hy = y * Mathf.Deg2Rad * 0.5;
			double hz = z * Mathf.Deg2Rad * 0.5;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		// Degrees in [0, 360), from the matrix of R = Ry * Rx * Rz.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				double s = n > 0.0 ? 2.0 / n : 0.0;
				double m00 = 1.0 - s * (qy * qy + qz * qz);
				double m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz);
				double m11 = 1.0 - s * (qx * qx + qz * qz);
				double m12 = s * (qy * qz - qw * qx);
				double m20 = s * (qx * qz - qw * qy);
				double m22 = 1.0 - s * (qx * qx + qy * qy);
				double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double ex, ey, ez;
				if (cosX > 1e-6)
				{
					ex = Math.Atan2(-m12, cosX);
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					// Gimbal lock: fold the roll into the yaw.
					ex = m12 < 0.0 ? Math.PI * 0.5 : -Math.PI * 0.5;
					ey = Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));

				static float WrapDegrees(double radians)
				{
					double deg = (radians * (180.0 / Math.PI)) % 360.0;
					if (deg < 0.0)
					{
						deg += 360.0;
					}
					float f = (float)deg;
					// Also turns -0 into 0.
					if (f >= 360f || f == 0f)
					{
						f = 0f;
					}
					return f;
				}
			}
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < 1e-6f)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)(Math.Sin(half) / mag);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			// A zero forward returns identity silently here, whereas Unity also logs a "Look
			// rotation viewing vector is zero" message.
			if (mag < 1e-5f)
			{
				return identity;
			}
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < 1e-5f)
			{
				// Up parallel to forward: Unity falls back to the shortest rotation from +Z.
				if (zAxis.z < -0.999999f)
				{
					return new Quaternion(1f, 0f, 0f, 0f);
				}
				float hx = -zAxis.y, hy = zAxis.x, hw = 1f + zAxis.z;
				float len = (float)Math.Sqrt(hx * hx + hy * hy + hw * hw);
				return new Quaternion(hx / len, hy / len, 0f, hw / len);
			}
			xAxis = xAxis / xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);

			// Rotation matrix with columns xAxis, yAxis, zAxis to quaternion.
			float m00 = xAxis.x, m01 = yAxis.x, m02 = zAxis.x;
			float m10 = xAxis.y, m11 = yAxis.y, m12 = zAxis.y;
			float m20 = xAxis.z, m21 = yAxis.z, m22 = zAxis.z;
			float trace = m00 + m11 + m22;
			if (trace > 0f)
			{
				float s = 0.5f / (float)Math.Sqrt(trace + 1f);
				return new Quaternion((m21 - m12) * s, (m02 - m20) * s, (m10 - m01) * s, 0.25f / s);
			}
			if (m00 > m11 && m00 > m22)
			{
				float s = 2f * (float)Math.Sqrt(1f + m00 - m11 - m22);
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				float s = 2f * (float)Math.Sqrt(1f + m11 - m00 - m22);
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = 2f * (float)Math.Sqrt(1f + m22 - m00 - m11);
				return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
		}

		// Shortest path; nearly equal rotations fall back to a normalized lerp, as in Unity.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0f)
			{
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			if (dot < 0.95f)
			{
				double angle = Math.Acos(dot);
				double inv = 1.0 / Math.Sin(angle);
				float wa = (float)(Math.Sin(angle * (1.0 - t)) * inv);
				float wb = (float)(Math.Sin(angle * t) * inv);
				return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			}
			Quaternion r = new Quaternion(
				a.x + (b.x - a.x) * t,
				a.y + (b.y - a.y) * t,
				a.z + (b.z - a.z) * t,
				a.w + (b.w - a.w) * t);
			float len = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			return new Quaternion(r.x / len, r.y / len, r.z / len, r.w / len);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		// Equal when the dot product is close to 1, as in Unity.
		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z + lhs.w * rhs.w > 0.999999f;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}
	}
}
