// Stand-in for the Unity engine (not the engine itself): the math types that the game's scripts use.
using System;

namespace UnityEngine;

public struct Vector3
{
  public float x, y, z;

  public Vector3(float x, float y, float z)
  {
    this.x = x;
    this.y = y;
    this.z = z;
  }

  public static Vector3 zero => new Vector3(0, 0, 0);
  public static Vector3 one => new Vector3(1, 1, 1);
  public static Vector3 up => new Vector3(0, 1, 0);
  public static Vector3 forward => new Vector3(0, 0, 1);
  public static Vector3 right => new Vector3(1, 0, 0);
  public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
  /// <summary>
  /// Only a zero length gives zero here, whereas Unity's normalized also gives zero for lengths up
  /// to 1e-5.
  /// </summary>
  public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

  public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
  public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
  public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
  public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

  public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
  {
    Vector3 way = target - current;
    return way.magnitude <= maxDistanceDelta ? target : current + way.normalized * maxDistanceDelta;
  }

  public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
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

  public static Quaternion identity => new Quaternion(0, 0, 0, 1);

  // z degrees about z, then x about x, then y about y.
  public static Quaternion Euler(float x, float y, float z)
  {
    return Turn(Vector3.up, y) * Turn(Vector3.right, x) * Turn(Vector3.forward, z);
  }

  static Quaternion Turn(Vector3 axis, float degrees)
  {
    float half = degrees * MathF.PI / 360;
    Vector3 v = axis * MathF.Sin(half);
    return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
  }

  // A turn about y and a tilt about x, with no roll.
  public static Quaternion LookRotation(Vector3 forward)
  {
    Vector3 f = forward.normalized;
    return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
  }

  public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

  public static Quaternion operator *(Quaternion a, Quaternion b)
  {
    return new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
  }

  public static Vector3 operator *(Quaternion q, Vector3 v)
  {
    Vector3 axis = new Vector3(q.x, q.y, q.z);
    Vector3 t = Cross(axis, v) * 2;
    return v + t * q.w + Cross(axis, t);
  }

  static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public record struct Color(float r, float g, float b, float a)
{
  public static Color red => new Color(1, 0, 0, 1);
}

public static class Random
{
  static System.Random generator = new System.Random();

  /// <summary>
  /// This seeds System.Random, so a given seed yields a different sequence from Unity's generator.
  /// </summary>
  public static void InitState(int seed) => generator = new System.Random(seed);

  // max is excluded.
  public static int Range(int min, int max) => generator.Next(min, max);
}

public static class Time
{
  /// <summary>
  /// These are plain fields that Engine sets, whereas Unity's Time.time and Time.deltaTime are
  /// read-only.
  /// </summary>
  public static float deltaTime;
  public static float time;
}
