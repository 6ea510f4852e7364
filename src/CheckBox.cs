/*
 * While a Box-tagged trigger stays in contact, takes one health from its BoxHealth at most once
 * per second. When a box is first touched, it also switches off the linked EnemyMovement. The
 * gizmo draws a sphere of radius 1, 2 units ahead, matching the OverlapSphere in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckBox : MonoBehaviour
{
  public EnemyMovement enemy;
  private float canAttack;
  private float offset = 2f;
  private BoxHealth box;
  private Collider[] cols;

  public void Update()
  {
    cols = Physics.OverlapSphere(transform.position + (transform.forward * offset), 1f);
  }

  public void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.CompareTag("Box"))
    {
      // BoxHealth turns its assigned EnemyMovement back on when its block is destroyed.
      enemy.enabled = false;
      // Resetting the cooldown lets the first hit on a newly touched box land at once, even if an
      // earlier cooldown is still pending.
      canAttack = 0f;
    }
  }

  public void OnTriggerStay(Collider other)
  {
    if (other.gameObject.CompareTag("Box") && canAttack == 0f)
    {
      box = other.GetComponent<BoxHealth>();
      if (box != null)
      {
        box.health -= 1;
        canAttack = 3f;
        StartCoroutine(AttackCooldown());
      }
    }
  }

  private IEnumerator AttackCooldown()
  {
    yield return new WaitForSeconds(1f);
    this.canAttack = 0f;
  }

  void OnDrawGizmos()
  {
    if (Gizmos.color != Color.red)
    {
      Gizmos.color = Color.red;
    }
    Gizmos.DrawSphere(transform.position + (transform.forward * offset), 1f);
  }
}
