// Stand-in for the Unity engine (not the engine itself): keyboard input, whose keys the host sets.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
  W,
  A,
  S,
  D,
  Space,
  UpArrow,
  DownArrow,
  LeftArrow,
  RightArrow
}

public static class Input
{
  static HashSet<KeyCode> held = new HashSet<KeyCode>();
  static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

  // The keys held in the next frame; those not held before go down in it.
  public static void SetKeys(ICollection<KeyCode> keys)
  {
    pressed = new HashSet<KeyCode>(keys);
    pressed.ExceptWith(held);
    held = new HashSet<KeyCode>(keys);
  }

  public static bool GetKey(KeyCode key) => held.Contains(key);

  public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

  public static float GetAxis(string axisName)
  {
    return axisName == "Horizontal"
      ? Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow)
      : Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow);
  }

  static float Held(KeyCode key, KeyCode other) => GetKey(key) || GetKey(other) ? 1 : 0;
}
