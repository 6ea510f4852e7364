/*
 * Each input line is split on spaces. Every word that names a KeyCode, in any case, is held, and a
 * last word that parses as an invariant-culture number gives the seconds; with no such word the
 * seconds stay 0, which plays one frame. Show then prints the clock, crane, camera, ammo, held
 * material, every Enemy, BoxHealth or HealthScript with its health, and the gizmos.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

// Console host: builds the level, then plays each line of held keys read from standard input and
// prints the screen after it. An optional first argument is the random seed.
public static class Program
{
  public static void Main(string[] args)
  {
    if (args.Length > 0)
    {
      UnityEngine.Random.InitState(int.Parse(args[0]));
    }
    var level = new Level();
    string line;
    while ((line = Console.ReadLine()) != null)
    {
      string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      var keys = new List<KeyCode>();
      float seconds = 0;
      for (int i = 0; i < words.Length; i++)
      {
        // Matching names first keeps a number such as 3 from being taken as a KeyCode value, which
        // Enum.Parse would accept.
        string key = Array.Find(Enum.GetNames<KeyCode>(), name => name.Equals(words[i], StringComparison.OrdinalIgnoreCase));
        if (key != null)
        {
          keys.Add(Enum.Parse<KeyCode>(key));
        }
        else if (i < words.Length - 1 || !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
          // A number before the last word, or a last word that fails to parse, is reported, and a
          // failed parse also leaves seconds at 0.
          Console.WriteLine("Unknown key: " + words[i]);
        }
      }
      level.Play(seconds, keys.ToArray());
      Show(level);
    }
  }

  static void Show(Level level)
  {
    Movement movement = level.crane.GetComponent<Movement>();
    Console.WriteLine($"time {Time.time:F2}  crane {level.crane.transform.position}  camera {level.mainCamera.transform.position}");
    Console.WriteLine($"ammo {movement.ammo}  held {level.magnet.GetComponent<Renderer>().material}");
    foreach (MonoBehaviour part in Object.FindObjectsOfType<MonoBehaviour>())
    {
      int? health = part switch { Enemy e => e.health, BoxHealth b => b.health, HealthScript h => h.health, _ => null };
      if (health != null)
      {
        Console.WriteLine($"  {part.gameObject.name} at {part.transform.position} health {health}");
      }
    }
    Engine.DrawGizmos();
  }
}
