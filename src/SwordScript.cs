using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class SwordScript : MonoBehaviour
{
  private void Awake()
  {
    Rigidbody component = GetComponent<Rigidbody>();
    // A kinematic body without gravity is moved only by BoxHealth and still fires trigger events.
    component.useGravity = false;
    component.isKinematic = true;
  }

  /// <summary>
  /// Every enemy that enters the blade loses 1 health.
  /// </summary>
  private void OnTriggerEnter(Collider projec)
  {
    if (projec.gameObject.CompareTag("Enemy"))
    {
      var enemy = projec.GetComponent<Enemy>();
      if (enemy != null)
      {
        enemy.health -= 1;
      }
    }
  }
}
