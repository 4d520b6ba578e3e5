// Plain stand-in for the Unity engine's members the game calls: vectors, rotations, colours, maths.
using System;

namespace UnityEngine;

/// <summary>
/// Vector2 here has only subtraction, magnitude, Distance and the conversion from Vector3, unlike
/// Unity's Vector2, which also has addition, scaling, normalizing and an approximate ==.
/// </summary>
public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new(0f, 0f);
    public float magnitude => (float)Math.Sqrt(this.x * this.x + this.y * this.y);
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => $"({this.x:F1}, {this.y:F1})";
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

    public static Vector3 zero => new(0f, 0f, 0f);
    public static Vector3 one => new(1f, 1f, 1f);
    public static Vector3 up => new(0f, 1f, 0f);
    public static Vector3 forward => new(0f, 0f, 1f);
    public static Vector3 right => new(1f, 0f, 0f);
    public float sqrMagnitude => this.x * this.x + this.y * this.y + this.z * this.z;
    public float magnitude => (float)Math.Sqrt(this.sqrMagnitude);

    public Vector3 normalized
    {
        get
        {
            float m = this.magnitude;
            return m > 1e-5f ? this / m : zero;
        }
    }

    public void Normalize() => this = this.normalized;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 d = target - current;
        float m = d.magnitude;
        return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.999999e-11f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => $"({this.x:F1}, {this.y:F1}, {this.z:F1})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new(0f, 0f, 0f, 1f);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2f);
        return new(n.x, n.y, n.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2f));
    }

    public static Quaternion Euler(float x, float y, float z)
    {
        return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }

    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2f * (this.y * this.z - this.w * this.x), ex, ey, ez;
            if (Math.Abs(m12) > 0.99999f)
            {
                ex = -Math.Sign(m12) * 90f;
                ey = Mathf.Atan2(-2f * (this.x * this.z - this.w * this.y), 1f - 2f * (this.y * this.y + this.z * this.z)) * Mathf.Rad2Deg;
                ez = 0f;
            }
            else
            {
                ex = Mathf.Asin(-m12) * Mathf.Rad2Deg;
                ey = Mathf.Atan2(2f * (this.x * this.z + this.w * this.y), 1f - 2f * (this.x * this.x + this.y * this.y)) * Mathf.Rad2Deg;
                ez = Mathf.Atan2(2f * (this.x * this.y + this.w * this.z), 1f - 2f * (this.x * this.x + this.z * this.z)) * Mathf.Rad2Deg;
            }
            return new(Wrap(ex), Wrap(ey), Wrap(ez));
        }
    }

    private static float Wrap(float a)
    {
        a %= 360f;
        return a < 0f ? a + 360f : a;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2f;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public Color(float r, float g, float b) : this(r, g, b, 1f)
    {
    }

    public static Color white => new(1f, 1f, 1f);
    public static Color black => new(0f, 0f, 0f);
    public static Color red => new(1f, 0f, 0f);
    public static Color yellow => new(1f, 0.92156863f, 0.015686275f);

    public static Color operator /(Color c, float d) => new(c.r / d, c.g / d, c.b / d, c.a / d);
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
}

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Deg2Rad = PI / 180f;
    public const float Rad2Deg = 180f / PI;
    public static float Abs(float f) => Math.Abs(f);
    /// <summary>
    /// Only an int Max is given here, unlike Unity's Mathf, which also has float overloads, so a
    /// call with float arguments does not compile against this stub.
    /// </summary>
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Acos(float f) => (float)Math.Acos(f);
    public static float Asin(float f) => (float)Math.Asin(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Floor(float f) => (float)Math.Floor(f);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random
{
    private static readonly System.Random rng = new System.Random();
    /// <summary>
    /// Only the int overload exists, with max excluded, and it returns min whenever max is not
    /// above min; Unity also has a float overload that includes max.
    /// </summary>
    public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
}
