// A plain stand-in for the Unity engine, not the engine: value types and maths.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public float sqrMagnitude => x * x + y * y;

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0.0f);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

    public static Vector3 forward => new Vector3(0.0f, 0.0f, 1.0f);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    /// <summary>
    /// Quaternion has no components in this stub, so identity carries no rotation, unlike Unity's
    /// (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1.0f)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1.0f, 1.0f, 1.0f);
    public static Color red => new Color(1.0f, 0.0f, 0.0f);
    public static Color green => new Color(0.0f, 1.0f, 0.0f);
    public static Color blue => new Color(0.0f, 0.0f, 1.0f);
}

public struct Bounds
{
    public Vector3 center, size;

    public Bounds(Vector3 center, Vector3 size)
    {
        this.center = center;
        this.size = size;
    }

    public Vector3 min => center - size * 0.5f;

    public Vector3 max => center + size * 0.5f;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction;
    }

    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;

    public static float Clamp01(float t) => t < 0.0f ? 0.0f : t > 1.0f ? 1.0f : t;

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

    public static float SmoothStep(float from, float to, float t)
    {
        t = Clamp01(t);
        return Lerp(from, to, t * t * (3.0f - 2.0f * t));
    }

    public static float Sign(float f) => f >= 0.0f ? 1.0f : -1.0f;
}

public static class Random
{
    static System.Random Generator = new System.Random();

    /// <summary>
    /// Seeds System.Random here, so a given seed yields a different sequence than in Unity.
    /// </summary>
    public static void InitState(int seed) => Generator = new System.Random(seed);

    public static int Range(int min, int max) => max > min ? Generator.Next(min, max) : min;

    public static float Range(float min, float max) => min + (max - min) * value;

    public static float value => Generator.Next(16777217) / 16777216.0f;
}
