// Stand-in for the Unity engine (not the engine itself): plain physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// A box of size, axis-aligned, at center turned with the object.
public class Collider : Component
{
  public bool isTrigger;
  public Vector3 size = Vector3.one;
  public Vector3 center;

  internal Vector3 middle => transform.position + transform.rotation * center;

  /// <summary>
  /// Boxes stay axis-aligned whatever the rotation, unlike Unity's BoxCollider, which turns with
  /// the object.
  /// </summary>
  internal bool Overlaps(Collider other, Vector3 shift)
  {
    Vector3 gap = middle + shift - other.middle;
    Vector3 reach = (size + other.size) / 2;
    return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
  }
}

public class Rigidbody : Component
{
  public bool useGravity = true;
  public bool isKinematic;
  internal Vector3 velocity, force;

  public void AddForce(Vector3 force) => this.force += force;

  public void AddExplosionForce(float explosionForce, Vector3 position, float radius, float upwardsModifier)
  {
    Vector3 away = transform.position - position;
    if (away.magnitude <= radius)
    {
      AddForce((away + Vector3.up * upwardsModifier).normalized * explosionForce * (1 - away.magnitude / radius));
    }
  }
}

/// <summary>
/// Carries nothing, whereas Unity's Collision gives the other collider, contacts and velocity.
/// </summary>
public class Collision
{
}

public static class Physics
{
  internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

  public static Collider[] OverlapSphere(Vector3 point, float radius)
  {
    return Engine.All<Collider>().Where(c => Outside(c, point).magnitude <= radius).ToArray();
  }

  static Vector3 Outside(Collider c, Vector3 point)
  {
    Vector3 d = point - c.middle;
    return new Vector3(Beyond(d.x, c.size.x), Beyond(d.y, c.size.y), Beyond(d.z, c.size.z));
  }

  static float Beyond(float offset, float size) => Math.Max(Math.Abs(offset) - size / 2, 0);

  // Moves each body unless that would make it overlap a solid collider, then sends the collision and
  // trigger messages: Enter in a contact's first step, Stay after it.
  internal static void Step(float deltaTime)
  {
    // Only Enter is sent for collisions and nothing is sent on exit, while Unity also sends
    // OnCollisionStay, OnCollisionExit and OnTriggerExit. Trigger messages here need no Rigidbody,
    // although Unity requires one on one side.
    List<Collider> colliders = Engine.All<Collider>();
    var now = new HashSet<(Collider, Collider)>();
    foreach (Rigidbody body in Engine.All<Rigidbody>().Where(b => !b.isKinematic))
    {
      body.velocity += ((body.useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero) + body.force) * deltaTime;
      body.force = Vector3.zero;
      Vector3 shift = body.velocity * deltaTime;
      var hits = (from mine in colliders
                  where mine.gameObject == body.gameObject && !mine.isTrigger
                  from other in colliders
                  where other.gameObject != body.gameObject && !other.isTrigger && mine.Overlaps(other, shift) && !mine.Overlaps(other, Vector3.zero)
                  select (mine, other)).ToList();
      if (hits.Count == 0)
      {
        body.transform.position += shift;
        continue;
      }
      body.velocity = Vector3.zero;
      foreach (var pair in hits.Where(now.Add).Where(p => !touching.Contains(p)))
      {
        Engine.SendAll(pair.mine.gameObject, "OnCollisionEnter", new Collision());
        Engine.SendAll(pair.other.gameObject, "OnCollisionEnter", new Collision());
      }
    }
    for (int i = 0; i < colliders.Count; i++)
    {
      for (int j = i + 1; j < colliders.Count; j++)
      {
        Collider a = colliders[i], b = colliders[j];
        if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b, Vector3.zero))
        {
          now.Add((a, b));
          string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
          Engine.SendAll(a.gameObject, message, b);
          Engine.SendAll(b.gameObject, message, a);
        }
      }
    }
    touching = now;
  }
}
