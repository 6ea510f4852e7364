/*
 * Gives a placed block health and a colour-dependent behaviour. Blue blocks start with 3 extra
 * health and regain one every 6 seconds while under 10. Red blocks carry a spawned sword that
 * follows and spins with them. Black blocks explode on any collision. At zero health the block
 * shows its destroyed effect, removes itself and its sword, and turns the linked enemy movement
 * back on.
 */
using UnityEngine;

public class BoxHealth : MonoBehaviour
{
  public EnemyMovement enemy;
  public int health = 3;
  public bool isGreen;
  public bool isBlue;
  public bool isRed;
  public bool isBlack;
  public float rotationSpeed = 120f;
  public GameObject swingingSword;
  public GameObject explosionEffect;
  public GameObject blockDestroyedEffect;
  public float counter;

  void Start()
  {
    if (isBlue)
    {
      health += 3;
    }
    if (isRed)
    {
      // Replaces the prefab reference with the spawned instance, which Update moves and later
      // destroys.
      swingingSword = Instantiate(swingingSword, transform.position, Quaternion.identity);
    }
  }

  private void OnCollisionEnter(Collision collision)
  {
    if (isBlack)
    {
      Debug.Log("BOOM");
      explosionEffect = Instantiate(explosionEffect, transform.position, Quaternion.identity);
      Destroy(gameObject);
    }
  }

  void Update()
  {
    if (isBlue && health < 10)
    {
      counter += Time.deltaTime;
      // Example: a blue block starting at 6 health reaches 10 after four 6-second periods, about
      // 24 seconds.
      if (counter >= 6f)
      {
        counter = 0;
        health++;
      }
    }
    if (isRed)
    {
      swingingSword.transform.position = transform.position;
      swingingSword.transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
      if (counter < 1f)
      {
        counter += Time.deltaTime;
      }
    }
    if (health <= 0)
    {
      if (isRed)
      {
        Destroy(swingingSword);
      }
      blockDestroyedEffect = Instantiate(blockDestroyedEffect, transform.position, Quaternion.identity);
      Destroy(gameObject);
      // Destroy is deferred to the end of the frame, so this line still runs, and enemy must be
      // assigned.
      enemy.enabled = true;
    }
  }
}
