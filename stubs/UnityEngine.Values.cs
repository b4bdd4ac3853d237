// Stand-in for the Unity engine's value types and maths (UnityEngine): only what the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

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

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static implicit operator Color(Vector4 v)
		{
			return new Color(v.x, v.y, v.z, v.w);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp(t, 0, 1);
		}

		/// <summary>
		/// Halves round to even.
		/// </summary>
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>
		/// The maximum is included.
		/// </summary>
		public static float Range(float min, float max)
		{
			// Unlike Unity, whose float Range can return any float between the bounds, this one
			// gives only 1000001 evenly spaced values, from min to max in steps of (max - min) /
			// 1000000.
			return min + (max - min) * random.Next(0, 1000001) / 1000000f;
		}
	}
}
