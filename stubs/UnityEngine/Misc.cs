// Stand-in for the Unity engine (not the engine itself): rendering, sound, animation, gizmos and attributes,
// which here keep, print or drop what they are given.
using System;

namespace UnityEngine;

public class Material : Object
{
  public Material(string name)
  {
    this.name = name;
  }
}

public class Renderer : Component
{
  public Material material;
}

public class Camera : Behaviour
{
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
  /// <summary>
  /// Plays nothing, unlike Unity's AudioSource, which plays the clip once at that volume scale.
  /// </summary>
  public void PlayOneShot(AudioClip clip, float volumeScale)
  {
  }
}

public class Animator : Behaviour
{
  public string trigger;

  public void SetTrigger(string name) => trigger = name;

  public void SetBool(string name, bool value)
  {
  }
}

public static class Gizmos
{
  public static Color color = new Color(1, 1, 1, 1);

  public static void DrawSphere(Vector3 center, float radius)
  {
    Console.WriteLine("Gizmo sphere " + color + " at " + center + " radius " + radius);
  }
}

public static class Debug
{
  public static void Log(object message) => Console.WriteLine(message);
}

public class WaitForSeconds
{
  public float seconds;

  public WaitForSeconds(float seconds)
  {
    this.seconds = seconds;
  }
}

public class SerializeField : Attribute
{
}

public class RequireComponent : Attribute
{
  public Type type;

  public RequireComponent(Type type)
  {
    this.type = type;
  }
}
