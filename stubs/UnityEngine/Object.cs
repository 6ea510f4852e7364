// Stand-in for the Unity engine (not the engine itself): objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
  public string name;
  internal bool destroyed;

  // A destroyed object, or a component of one, equals null.
  public static bool operator ==(Object a, Object b)
  {
    bool aGone = (object)a == null || a.destroyed;
    bool bGone = (object)b == null || b.destroyed;
    return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
  }

  public static bool operator !=(Object a, Object b) => !(a == b);

  public override string ToString() => name;

  // A scene copy with the same tag and member-wise copies of the components, each then awoken.
  public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
  {
    var copy = new GameObject(original.name + "(Clone)");
    copy.tag = original.tag;
    copy.transform.position = position;
    copy.transform.rotation = rotation;
    foreach (Component component in original.components.Skip(1))
    {
      var clone = (Component)component.MemberwiseClone();
      clone.gameObject = copy;
      clone.started = false;
      copy.components.Add(clone);
    }
    foreach (Component component in copy.components)
    {
      component.awoken = true;
      Engine.Send(component, "Awake");
    }
    return copy;
  }

  // Removed at the end of the frame t seconds on; the earliest call wins.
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

  // Adds first what [RequireComponent] names and this object lacks.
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
}

public class Behaviour : Component
{
  public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
  public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

  public static void print(object message) => Debug.Log(message);
}

// World position and rotation, kept relative to the parent so that children follow it.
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

  // Keeps the world position and rotation.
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

  // Degrees about this transform's own axes, as Translate moves along them.
  public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

  public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
}
