// Stand-in for the Unity engine (UnityEngine): vectors, quaternions, colours, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>A 2D vector.</summary>
public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        (this.x, this.y) = (x, y);
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
}

/// <summary>A 3D vector; == is approximate, as in Unity.</summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        (this.x, this.y) = (x, y);
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    /// <summary>
    /// Dot and Cross are internal in this stub, whereas Unity's Vector3.Dot and Vector3.Cross are
    /// public and callable from game code.
    /// </summary>
    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override bool Equals(object o) => o is Vector3 v && v.x == x && v.y == y && v.z == z;
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

/// <summary>A 4D vector.</summary>
public struct Vector4
{
    public float x, y, z, w;

    public Vector4(float x, float y, float z, float w)
    {
        (this.x, this.y) = (x, y);
        this.z = z;
        this.w = w;
    }

    public static Vector4 operator *(Vector4 a, float d) => new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
}

/// <summary>A rotation; Euler angles in Unity's order (Z, then X, then Y).</summary>
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        (this.x, this.y) = (x, y);
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    /// <summary>q = qy * qx * qz, angles in degrees.</summary>
    public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    static Quaternion Axis(Vector3 a, float deg)
    {
        double h = deg * Math.PI / 360;
        a *= (float)Math.Sin(h);
        return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(h));
    }

    /// <summary>Angles in 0..360, read back from the rotation matrix.</summary>
    public Vector3 eulerAngles
    {
        get
        {
            double m12 = 2 * (y * z - w * x);
            if (Math.Abs(m12) > 0.999999)
            {
                return new Vector3(Deg(m12 < 0 ? Math.PI / 2 : -Math.PI / 2), Deg(Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z))), 0);
            }
            return new Vector3(Deg(Math.Asin(-m12)), Deg(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Deg(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        }
        set => this = Euler(value);
    }

    static float Deg(double rad)
    {
        float d = Mathf.Repeat((float)(rad * 180 / Math.PI), 360f);
        return d >= 359.9999f ? 0f : d;
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    /// <summary>The rotation whose forward is `forward` and whose up leans to `up`.</summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        float m = forward.magnitude;
        if (m < 1e-6f)
        {
            // A zero forward gives identity here with no message, whereas Unity also logs a
            // warning that the look rotation viewing vector is zero.
            return identity;
        }
        Quaternion q = Euler((float)(-Math.Asin(Math.Clamp(forward.y / m, -1, 1)) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        double roll = Math.Atan2(-Vector3.Dot(up, q * Vector3.right), Vector3.Dot(up, q * Vector3.up));
        return q * Euler(0, 0, (float)(roll * 180 / Math.PI));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

/// <summary>An RGBA colour.</summary>
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
    public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
    public static Color green => new Color(0, 1, 0);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

/// <summary>Float helpers.</summary>
public static class Mathf
{
    public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Abs(float f) => Math.Abs(f);
}

/// <summary>Random numbers from one shared System.Random.</summary>
public static class Random
{
    /// <summary>
    /// Unity's Random uses its own engine generator, which can be seeded. This stub draws from one
    /// System.Random built with the default seed, so its numbers do not follow Unity's sequence.
    /// </summary>
    static readonly System.Random rng = new System.Random();

    /// <summary>An int in [min, max); min when max &lt;= min.</summary>
    public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

    /// <summary>A float in [min, max].</summary>
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
}
