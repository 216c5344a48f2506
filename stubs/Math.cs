// Stand-in for the Unity engine's math types (not the engine itself), in plain form.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		internal static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;
		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;
		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		// The edges count as inside.
		public bool Contains(Vector2 point) {
			// Here the right and top edges, x + width and y + height, also count as inside;
			// Unity's Rect.Contains leaves them out.
			return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
		// The factor is clamped to 0..1.
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp(t, 0, 1);
		}
		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}

	public static class Random {
		/// <summary>
		/// Starts from the fixed seed 0 in this stub, so runs repeat unless seed is set; Unity
		/// seeds its generator differently at each start.
		/// </summary>
		static System.Random generator = new System.Random(0);
		public static int seed {
			set { generator = new System.Random(value); }
		}
		// The top is left out.
		public static int Range(int min, int max) {
			return max > min ? generator.Next(min, max) : min;
		}
		// The top is included.
		public static float Range(float min, float max) {
			return min + (max - min) * (float)(generator.Next(0, 1000001) / 1000000.0);
		}
	}
}
