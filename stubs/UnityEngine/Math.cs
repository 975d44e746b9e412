// Stand-in for the Unity engine: vectors, rotations, colours and maths helpers.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized
    {
        get
        {
            float m = magnitude;
            return m > 1e-5f ? this / m : zero;
        }
    }

    public void Normalize() => this = normalized;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    // Equal when closer than 1e-5, as in Unity.
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
    public override int GetHashCode() => HashCode.Combine(x, y, z);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static Vector3 Cross(Vector3 a, Vector3 b) =>
        new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>Unsigned angle in degrees.</summary>
    public static float Angle(Vector3 from, Vector3 to)
    {
        float m = (float)Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
        if (m < 1e-15f)
        {
            return 0f;
        }
        return (float)(Math.Acos(Math.Clamp(Dot(from, to) / m, -1f, 1f)) * 180.0 / Math.PI);
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 d = target - current;
        float m = d.magnitude;
        if (m <= maxDistanceDelta || m == 0f)
        {
            return target;
        }
        return current + d / m * maxDistanceDelta;
    }

    public override string ToString() =>
        string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

/// <summary>
/// Unit quaternion. Unity's conventions: left-handed, Y up, Z forward, angles in degrees;
/// Euler angles apply Z, then X, then Y.
/// </summary>
public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2f;
        return v + t * q.w + Vector3.Cross(u, t);
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        axis.Normalize();
        double h = angle * Math.PI / 360.0;
        float s = (float)Math.Sin(h);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
    }

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    /// <summary>Angles in 0..360 such that Euler(eulerAngles) gives this rotation back.</summary>
    public Vector3 eulerAngles
    {
        get => MatrixEuler(1 - 2 * (y * y + z * z), 2 * (x * z + w * y), 2 * (x * y + w * z), 1 - 2 * (x * x + z * z),
            2 * (y * z - w * x), 2 * (x * z - w * y), 1 - 2 * (x * x + y * y));
        set => this = Euler(value);
    }

    // Euler angles of a rotation matrix R = Ry * Rx * Rz, from the entries they need.
    private static Vector3 MatrixEuler(double r00, double r02, double r10, double r11, double r12, double r20, double r22)
    {
        // Looking straight up or down, Y and Z turn about the same axis: Z is taken as 0.
        bool pole = Math.Abs(r12) >= 0.999999;
        return new Vector3(Deg360(Math.Asin(Math.Clamp(-r12, -1, 1))),
            Deg360(pole ? Math.Atan2(-r20, r00) : Math.Atan2(r02, r22)), pole ? 0f : Deg360(Math.Atan2(r10, r11)));
    }

    private static float Deg360(double rad)
    {
        double d = rad * 180.0 / Math.PI % 360.0;
        if (d < 0)
        {
            d += 360.0;
        }
        return d >= 360.0 - 1e-5 ? 0f : (float)d;
    }

    public static Quaternion Inverse(Quaternion q)
    {
        float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
        return n > 0 ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
    }

    private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    /// <summary>Angle in degrees between two rotations.</summary>
    public static float Angle(Quaternion a, Quaternion b)
    {
        double d = Math.Min(Math.Abs((double)Dot(a, b)), 1.0);
        return d > 1.0 - 1e-7 ? 0f : (float)(Math.Acos(d) * 2.0 * 180.0 / Math.PI);
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        float angle = Angle(from, to);
        if (angle == 0f || maxDegreesDelta >= angle)
        {
            return to;
        }
        return Slerp(from, to, maxDegreesDelta / angle);
    }

    private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        double d = Dot(a, b);
        if (d < 0)
        {
            b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            d = -d;
        }
        double wa = 1 - t, wb = t;
        if (d < 0.9999)
        {
            double th = Math.Acos(d), s = Math.Sin(th);
            wa = Math.Sin((1 - t) * th) / s;
            wb = Math.Sin(t * th) / s;
        }
        Quaternion q = new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb),
            (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
        float n = (float)Math.Sqrt(Dot(q, q));
        return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }

    /// <summary>Rotation whose Z axis points along forward and Y axis as near up as possible.</summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        Vector3 f = forward.normalized;
        // A zero forward quietly gives identity here, while Unity also logs a message that the
        // look rotation viewing vector is zero.
        if (f.sqrMagnitude == 0f)
        {
            return identity;
        }
        Vector3 r = Vector3.Cross(up, f);
        if (r.sqrMagnitude < 1e-12f)
        {
            r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f);
        }
        r.Normalize();
        Vector3 u = Vector3.Cross(f, r);
        // The matrix with columns r, u, f.
        return Euler(MatrixEuler(r.x, f.x, r.y, u.y, f.y, r.z, f.z));
    }
}

public static class Mathf
{
    public const float PI = (float)Math.PI;

    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Floor(float f) => (float)Math.Floor(f);
    public static float Max(float a, float b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);

    /// <summary>
    /// Eases current toward target as a critically damped spring that settles in about
    /// smoothTime seconds, over Time.deltaTime; velocity carries the state between calls.
    /// </summary>
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
    {
        // This stub uses the exact exponential Math.Exp(-omega * dt), unlike Unity, which uses a
        // polynomial approximation of it; it also has no maxSpeed limit and no overshoot check,
        // while Unity clamps the result to target when a step would pass it.
        float dt = Time.deltaTime;
        double omega = 2.0 / Math.Max(0.0001f, smoothTime);
        double x0 = current - target, v0 = currentVelocity;
        double c = v0 + omega * x0, e = Math.Exp(-omega * dt);
        currentVelocity = (float)((v0 - omega * c * dt) * e);
        return (float)(target + (x0 + c * dt) * e);
    }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1f)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public struct Rect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}
