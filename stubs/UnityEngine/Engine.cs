// Stand-in for the Unity engine (not the engine itself): the scene and its frame loop, which a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
  internal static List<GameObject> objects = new List<GameObject>();
  static List<Routine> routines = new List<Routine>();
  static Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
  static int frame;
  const float Slack = 0.0001f;

  class Routine
  {
    public MonoBehaviour owner;
    public IEnumerator body;
    public float due;
    public int frame;
  }

  // Empties the scene and sets the clock back, for a new level.
  public static void Clear()
  {
    objects.Clear();
    routines.Clear();
    doomed.Clear();
    Physics.touching.Clear();
    Time.time = 0;
  }

  // An object outside the scene, which gets no messages and is not found; Instantiate copies it in.
  public static GameObject Prefab(string name)
  {
    var prefab = new GameObject(name);
    objects.Remove(prefab);
    return prefab;
  }

  // One frame: Awake, Start, FixedUpdate, physics, Update, due coroutines, due destroys.
  public static void Step(float deltaTime)
  {
    Time.deltaTime = deltaTime;
    Time.time += deltaTime;
    frame++;
    List<MonoBehaviour> behaviours = All<MonoBehaviour>();
    // Awake waits for the first Step after AddComponent, unlike Unity, which calls it inside
    // AddComponent. Instantiate here does send it at once.
    foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
    {
      behaviour.awoken = true;
      Send(behaviour, "Awake");
    }
    foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
    {
      behaviour.started = true;
      Send(behaviour, "Start");
    }
    // FixedUpdate and physics run once per Step with its deltaTime, unlike Unity, which runs them
    // on a fixed timestep as many times as elapsed time calls for.
    Broadcast(behaviours, "FixedUpdate");
    Physics.Step(deltaTime);
    Broadcast(behaviours, "Update");
    foreach (Routine routine in routines.ToList())
    {
      if (routine.owner.destroyed || routine.frame < frame && Time.time + Slack >= routine.due && !Advance(routine))
      {
        routines.Remove(routine);
      }
    }
    foreach (GameObject obj in doomed.Keys.Where(o => Time.time + Slack >= doomed[o]).ToList())
    {
      doomed.Remove(obj);
      if (objects.Remove(obj))
      {
        SendAll(obj, "OnDestroy", null);
        obj.destroyed = true;
        obj.components.ForEach(c => c.destroyed = true);
      }
    }
  }

  public static void DrawGizmos()
  {
    All<MonoBehaviour>().ForEach(b => Send(b, "OnDrawGizmos"));
  }

  static void Broadcast(List<MonoBehaviour> behaviours, string message)
  {
    foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.started))
    {
      Send(behaviour, message);
    }
  }

  internal static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

  internal static void SendAll(GameObject obj, string message, object argument)
  {
    foreach (Component component in obj.components.ToList())
    {
      Send(component, message, argument);
    }
  }

  // Calls the script's own method of that name, private too; what it throws is printed.
  internal static void Send(Component component, string message, object argument = null)
  {
    MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    try
    {
      method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
    }
    catch (TargetInvocationException e)
    {
      Report(e.InnerException);
    }
  }

  static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

  internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
  {
    var routine = new Routine { owner = owner, body = body };
    if (Advance(routine))
    {
      routines.Add(routine);
    }
  }

  static bool Advance(Routine routine)
  {
    try
    {
      if (!routine.body.MoveNext())
      {
        return false;
      }
    }
    catch (Exception e)
    {
      Report(e);
      return false;
    }
    routine.due = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
    routine.frame = frame;
    return true;
  }

  internal static void Destroy(GameObject obj, float t)
  {
    float due = Time.time + t;
    if (!doomed.TryGetValue(obj, out float earlier) || due < earlier)
    {
      doomed[obj] = due;
    }
  }
}
