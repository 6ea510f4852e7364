/*
 * On spawn, takes 5 health from each Enemy-tagged collider within radius and pushes every
 * rigidbody there outward with an upward lift. It then removes itself after lifetime seconds.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
  public float radius = 25.0f;
  public float power = 100.0f;
  public float lifetime = 5.0f;

  void Start()
  {
    Vector3 position = transform.position;
    var cols = Physics.OverlapSphere(position, radius);
    foreach (Collider hit in cols)
    {
      var hitRb = hit.GetComponent<Rigidbody>();
      if (hit.CompareTag("Enemy"))
      {
        // Expects each Enemy-tagged collider to carry an Enemy component.
        hit.GetComponent<Enemy>().health -= 5;
      }
      if (hitRb != null)
      {
        hitRb.AddExplosionForce(power, position, radius, 3.0f);
      }
    }
  }

  void Update()
  {
    lifetime -= Time.deltaTime;
    if (lifetime <= 0)
    {
      Destroy(gameObject);
    }
  }
}
