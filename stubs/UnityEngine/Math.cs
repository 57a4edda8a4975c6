// Stand-in for Unity (UnityEngine): the value types and math helpers that the scripts use.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;

    public static Color blue => new Color { b = 1, a = 1 };
}

public static class Mathf
{
    public static float Abs(float f) => System.Math.Abs(f);
    public static int Abs(int i) => System.Math.Abs(i);
    public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// Unity's float Range can return max; this one stays below it, because NextDouble is below 1.
    /// </summary>
    public static float Range(float min, float max) => min + (float)(random.NextDouble() * ((double)max - min));
    public static int Range(int min, int max) => random.Next(min, max);
}
