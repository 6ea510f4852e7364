/*
 * Pushes a thrown object forward every physics step after aiming it once in Start. It aims at the
 * given target, or else at any Enemy-tagged object. isFriendly picks what it hurts: friendly shots
 * take one health from an Enemy, others from a Box, and the object is destroyed on a hit.
 */
using UnityEngine;

public class projectile : MonoBehaviour
{
  public Rigidbody rb;
  public float thrust = 10f;
  public bool isFriendly = true;
  private GameObject foundEnemy;
  public Transform target;

  // Update is called once per frame
  void Update()
  {
    foundEnemy = GameObject.FindWithTag("Enemy");
  }

  void Start()
  {
    // Enemy assigns target right after Instantiate. Start runs later, so that assignment is
    // already visible here.
    if (target != null)
    {
      this.transform.LookAt(target.position);
      rb = GetComponent<Rigidbody>();
    }
    else
    {
      // With no given target, aims at any object tagged Enemy; with none it flies straight on.
      foundEnemy = GameObject.FindWithTag("Enemy");
      if (foundEnemy != null)
      {
        this.transform.LookAt(foundEnemy.transform.position);
      }
      rb = GetComponent<Rigidbody>();
    }
  }

  void FixedUpdate()
  {
    // Force is added every physics step along the current facing, so the object keeps speeding up
    // unless something slows it.
    rb.AddForce(transform.forward * thrust);
  }

  private void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.CompareTag("Enemy") && isFriendly)
    {
      var enemy = other.GetComponent<Enemy>();
      if (enemy != null)
      {
        enemy.health -= 1;
        Destroy(gameObject);
      }
    }
    else if (other.gameObject.CompareTag("Box") && !isFriendly)
    {
      var box = other.GetComponent<BoxHealth>();
      if (box != null)
      {
        box.health -= 1;
        Destroy(gameObject);
      }
    }
  }
}
