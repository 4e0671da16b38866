// Stand-in for the Unity engine's value types and maths (UnityEngine).
namespace UnityEngine
{
public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

	public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	// Degrees about z, then x, then y, as in Unity.
	public static Quaternion Euler(float x, float y, float z)
	{
		double h = System.Math.PI / 360;
		double sx = System.Math.Sin(x * h), cx = System.Math.Cos(x * h), sy = System.Math.Sin(y * h), cy = System.Math.Cos(y * h);
		double sz = System.Math.Sin(z * h), cz = System.Math.Cos(z * h);
		return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
			(float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf
{
	public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
}

public static class Random
{
	static readonly System.Random random = new System.Random();

	/// <summary>
	/// Unity's float Range can return max; this one, built on NextDouble, always stays below it,
	/// and its unseeded System.Random differs between runs.
	/// </summary>
	public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

	// The maximum is exclusive, as in Unity.
	public static int Range(int min, int max) { return random.Next(min, max); }
}
}
