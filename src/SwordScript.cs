/*
 * Keeps this object a kinematic, gravity-free body, so it moves only when its transform is set. It
 * takes one health from each Enemy it enters.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class SwordScript : MonoBehaviour
{
  private void Awake()
  {
    Rigidbody rb = GetComponent<Rigidbody>();
    rb.useGravity = false;
    rb.isKinematic = true;
  }

  private void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.CompareTag("Enemy"))
    {
      var enemy = other.GetComponent<Enemy>();
      if (enemy != null)
      {
        enemy.health -= 1;
      }
    }
  }
}
