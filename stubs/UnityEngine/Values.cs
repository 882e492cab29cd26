// Stand-in for Unity's engine (UnityEngine): plain value types and maths (vectors, rotations, colours,
// rectangles, bounds, Mathf, Random) as the game and the other stand-ins use them. Not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

		public static float Distance (Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }

		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public override bool Equals (object other) {
			return other is Vector2 && x == ((Vector2)other).x && y == ((Vector2)other).y;
		}

		public override int GetHashCode () {
			return x.GetHashCode () ^ (y.GetHashCode () << 2);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize () {
			this = normalized;
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static float Dot (Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) {
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object other) {
			if (!(other is Vector3)) {
				return false;
			}
			Vector3 v = (Vector3)other;
			return x == v.x && y == v.y && z == v.z;
		}

		public override int GetHashCode () {
			return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	// A rotation. Euler angles are in degrees and applied Z first, then X, then Y; a positive Z angle turns
	// the x-y plane counter-clockwise.
	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler (euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse (Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Each angle in 0..360.
		public Vector3 eulerAngles {
			get {
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs (m12) < 0.99999f) {
					ex = (float)Math.Asin (-m12);
					ey = (float)Math.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				} else {
					ex = m12 < 0 ? Mathf.PI / 2f : -Mathf.PI / 2f;
					ey = (float)Math.Atan2 (-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0;
				}
				return new Vector3 (Degrees360 (ex), Degrees360 (ey), Degrees360 (ez));
			}
		}

		static float Degrees360 (float radians) {
			float d = radians * Mathf.Rad2Deg % 360f;
			if (d <= 0) {
				d += 360f;
			}
			return d >= 359.9999f ? 0f : d;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color blue { get { return new Color (0, 0, 1, 1); } }
		public static Color yellow { get { return new Color (1, 0.92156863f, 0.015686275f, 1); } }
		public static Color cyan { get { return new Color (0, 1, 1, 1); } }
		public static Color magenta { get { return new Color (1, 0, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }

		public static Color Lerp (Color a, Color b, float t) {
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator + (Color a, Color b) { return new Color (a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator - (Color a, Color b) { return new Color (a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		/// <summary>
		/// Each channel is compared exactly in this stub, while Unity compares colours
		/// approximately, as Vector4 values.
		/// </summary>
		public static bool operator == (Color a, Color b) {
			return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
		}
		public static bool operator != (Color a, Color b) { return !(a == b); }

		public override bool Equals (object other) {
			return other is Color && this == (Color)other;
		}

		public override int GetHashCode () {
			return r.GetHashCode () ^ (g.GetHashCode () << 2) ^ (b.GetHashCode () >> 2) ^ (a.GetHashCode () >> 1);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	// An axis-aligned box.
	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds (Vector3 center, Vector3 size) {
			this.center = center;
			this.extents = size * 0.5f;
		}

		public Vector3 size {
			get { return extents * 2f; }
		}

		public override string ToString () {
			return "Center: " + center + ", Extents: " + extents;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs (float f) { return Math.Abs (f); }

		public static float Clamp (float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp01 (float value) {
			return Clamp (value, 0f, 1f);
		}

		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Atan (float f) { return (float)Math.Atan (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }

		// Halves round to even, as in Unity.
		public static float Round (float f) { return (float)Math.Round (f); }
	}

	// Random numbers from one System.Random; setting seed restarts it, so a seeded run repeats.
	public static class Random {
		static int currentSeed = Environment.TickCount;
		static System.Random rng = new System.Random (currentSeed);

		public static int seed {
			get { return currentSeed; }
			set {
				currentSeed = value;
				rng = new System.Random (value);
			}
		}

		// min included, max excluded; min when they are equal; swapped when min is larger.
		public static int Range (int min, int max) {
			if (min > max) {
				int t = min;
				min = max;
				max = t;
			}
			if (min == max) {
				return min;
			}
			return min + rng.Next (max - min);
		}

		// Both ends included.
		public static float Range (float min, float max) {
			float t = rng.Next (16777217) / 16777216f;
			return min + (max - min) * t;
		}
	}
}
