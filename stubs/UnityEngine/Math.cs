// Stand-in for the Unity engine (UnityEngine): vectors, rotations, rectangles, colours and the maths
// helpers that the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

	/// <summary>
	/// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to 2.
	/// </summary>
	public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	/// <summary>
	/// Only an exactly zero length gives zero here; Unity also gives zero for lengths up to 1e-5.
	/// </summary>
	public Vector3 normalized { get { var m = (float)Math.Sqrt(sqrMagnitude); return m > 0 ? this / m : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) {
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})",
			Math.Round(x, 1) + 0.0, Math.Round(y, 1) + 0.0, Math.Round(z, 1) + 0.0);
	}
}

/// <summary>A rotation; Euler angles in degrees turn about z, then x, then y, as in Unity.</summary>
public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion Euler(float x, float y, float z) {
		return Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
	}
	private static Quaternion Axis(Vector3 axis, float degrees) {
		var half = degrees * Mathf.Deg2Rad / 2;
		var s = (float)Math.Sin(half);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var u = new Vector3(q.x, q.y, q.z);
		var t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}

	public Vector3 eulerAngles {
		get {
			var ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
			var ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
			var ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}
	private static float Degrees(double radians) {
		// Angles are rounded to 0.1 degree and kept in 0 to 360 here, so a result such as 180
		// compares exactly; Unity returns them unrounded.
		return (float)((Math.Round(radians * 180 / Math.PI, 1) % 360 + 360) % 360);
	}
}

public struct Matrix4x4 {
	public Vector3 position, scale;
	public Quaternion rotation;
	/// <summary>
	/// Only the three parts are stored here, with no 4x4 matrix built from them as Unity's TRS
	/// does.
	/// </summary>
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
		return new Matrix4x4 { position = pos, rotation = q, scale = s };
	}
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	/// <summary>
	/// Prints the bare numbers, where Unity prints labelled values such as x:0.00.
	/// </summary>
	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height);
	}
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
}

public static class Mathf {
	public const float Infinity = float.PositiveInfinity;
	public const float Deg2Rad = (float)(Math.PI / 180);
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Sign(float f) { return f >= 0 ? 1 : -1; }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
}

public static class Random {
	private static readonly System.Random random = new System.Random();
	/// <summary>An int from min up to, not including, max.</summary>
	public static int Range(int min, int max) { return random.Next(min, max); }
}
}
