// Stand-in for the Unity engine (UnityEngine): vectors, colours and Mathf.
using System;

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

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}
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

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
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
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { Quaternion q = new Quaternion(); q.w = 1; return q; } }

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float x, float y, float z, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			Quaternion q = new Quaternion();
			q.x = x * s; q.y = y * s; q.z = z * s; q.w = (float)Math.Cos(half);
			return q;
		}

		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
				double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians)
		{
			return (float)((radians * 180 / Math.PI + 360) % 360);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			Quaternion q = new Quaternion();
			q.x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y;
			q.y = a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z;
			q.z = a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x;
			q.w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z;
			return q;
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }

		/// <summary>
		/// Compares every channel exactly, unlike Unity, which treats colours that differ by a tiny
		/// amount as equal.
		/// </summary>
		public static bool operator ==(Color x, Color y)
		{
			return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		}

		public static bool operator !=(Color x, Color y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Color && this == (Color)other;
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1;
		}
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		// Rounds halves to even, like Unity.
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}
	}
}
