// Stand-in for the Unity engine (not the engine itself): objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal bool destroyed;

    /// <summary>
    /// A destroyed object, or a component of a destroyed GameObject, equals null.
    /// </summary>
    public static bool operator ==(Object a, Object b)
    {
      bool aGone = (object)a == null || a.destroyed;
      bool bGone = (object)b == null || b.destroyed;
      return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override string ToString() => name;

    /// <summary>
    /// Clones original into the scene: same tag, each component copied member-wise, then awoken.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
      var copy = new GameObject(original.name + "(Clone)");
      copy.tag = original.tag;
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      foreach (Component component in original.components.Skip(1))
      {
        copy.components.Add(component.CopyTo(copy));
      }
      foreach (Component component in copy.components)
      {
        component.awoken = true;
        Engine.Send(component, "Awake");
      }
      return copy;
    }

    /// <summary>
    /// Removes obj from the scene t seconds from now, at the end of that frame; the earliest call wins.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0f) => Engine.Destroy(obj, t);

    public static T[] FindObjectsOfType<T>() where T : Component => Engine.All<T>().ToArray();
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      transform = AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    /// <summary>
    /// Adds a T, after any component that T's [RequireComponent] names and this object lacks.
    /// </summary>
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
      foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
      {
        if (!components.Any(required.type.IsInstanceOfType))
        {
          AddComponent(required.type);
        }
      }
      var component = (Component)Activator.CreateInstance(type);
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public bool CompareTag(string tag) => this.tag == tag;

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
  }

  public class Component : Object
  {
    public GameObject gameObject;
    internal bool awoken, started;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    internal Component CopyTo(GameObject owner)
    {
      var copy = (Component)MemberwiseClone();
      copy.gameObject = owner;
      copy.started = false;
      return copy;
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    /// <summary>
    /// Runs routine to its first yield now; it goes on after a WaitForSeconds, or next frame after null.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public static void print(object message) => Debug.Log(message);
  }

  /// <summary>
  /// Position and rotation in world space, kept relative to the parent so that children follow it.
  /// </summary>
  public class Transform : Component
  {
    public Transform parent { get; private set; }
    public Vector3 localPosition;
    Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
      get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
      set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
      get => parent == null ? localRotation : parent.rotation * localRotation;
      set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    /// <summary>
    /// Keeps the world position and rotation under the new parent.
    /// </summary>
    public void SetParent(Transform newParent)
    {
      Vector3 worldPosition = position;
      Quaternion worldRotation = rotation;
      parent = newParent;
      position = worldPosition;
      rotation = worldRotation;
    }

    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

    /// <summary>
    /// Turns by degrees about this transform's own axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
  }
}
