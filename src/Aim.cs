/*
 * Fires the ammo prefab from pos while an Enemy-tagged collider stays in this trigger, at most
 * once every 0.75 seconds. Each shot is destroyed 4 seconds after it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Aim : MonoBehaviour
{
  [SerializeField]
  private GameObject ammo;
  public GameObject pos;
  private float canAttack = 0f;

  private void Awake()
  {
    print(ammo);
  }

  public void OnTriggerStay(Collider other)
  {
    if (other.gameObject.CompareTag("Enemy") && canAttack == 0f)
    {
      Destroy(Instantiate(ammo, pos.transform.position, Quaternion.identity), 4f);
      // Any nonzero value blocks firing until AttackCooldown sets it back to 0.
      canAttack = 3f;
      StartCoroutine(AttackCooldown());
    }
  }

  private IEnumerator AttackCooldown()
  {
    yield return new WaitForSeconds(0.75f);
    this.canAttack = 0f;
  }
}
