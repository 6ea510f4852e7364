/*
 * Drives one enemy that walks toward the object tagged Princess, attacks Box blocks in its way,
 * and dies. Start sets its stats from mEnemyType. Each Update then does one of three things: it
 * dies near the princess, attacks when InAttackRange finds a box, or keeps moving. After that it
 * checks health. Melee types subtract damage from the target's BoxHealth directly, while the range
 * type launches a spear projectile at it. AttackCooldown spaces attacks attackFrequency seconds
 * apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class Enemy : MonoBehaviour
{
  /// <summary>
  /// Found by tag in Start, so Update and Movement depend on an object tagged Princess existing
  /// when this enemy starts.
  /// </summary>
  private Transform princess;
  private int damage = 1;
  private float movementSpeed = 3f;
  private float collisionDetectionScale = 1f;
  private float attackFrequency = 5f;
  public int health = 3;
  /// <summary>
  /// The box under attack. It is kept until it leaves the probe sphere, and then InAttackRange
  /// picks another.
  /// </summary>
  private BoxHealth currentTarget;
  private AudioSource audioSource;
  private Animator mAnimator;
  public AudioClip mAttackSound;
  public GameObject spearPrefab;
  public EnemyType mEnemyType = EnemyType.fast;
  /// <summary>
  /// Set once dying starts, so the death trigger and delayed Destroy run only once during the
  /// 2-second removal delay.
  /// </summary>
  private bool isDead = false;
  private bool isAttackOnCooldown = false;

  /// <summary>
  /// Start chooses speed, damage, health, reach and attack interval from this value.
  /// </summary>
  public enum EnemyType
  {
    fast,
    tanky,
    range
  }

  private void OnDestroy()
  { }

  public void ChangeEnemyType(EnemyType typeOfEnemy)
  {
    this.mEnemyType = typeOfEnemy;
  }

  private void Start()
  {
    this.princess = GameObject.FindGameObjectWithTag("Princess").transform;
    this.mAnimator = this.GetComponent<Animator>();
    this.audioSource = this.GetComponent<AudioSource>();
    // This runs in Start, before the first Update, so ChangeEnemyType called right after spawning
    // still sets the stats.
    switch (this.mEnemyType)
    {
      case EnemyType.fast:
        this.movementSpeed = 5f;
        this.damage = 1;
        this.health = 3;
        this.collisionDetectionScale = 1f;
        this.attackFrequency = 2f;
        break;
      case EnemyType.tanky:
        this.movementSpeed = 2f;
        this.damage = 3;
        this.health = 12;
        this.attackFrequency = 5f;
        this.collisionDetectionScale = 1f;
        break;
      case EnemyType.range:
        this.movementSpeed = 3f;
        this.damage = 1;
        this.health = 4;
        this.attackFrequency = 5f;
        // Range probes a radius-5 sphere centred 5 units ahead, so it reaches boxes up to 10 units
        // in front.
        this.collisionDetectionScale = 5f;
        break;
      default:
        break;
    }
  }

  private void Update()
  {
    // Coming within 1 unit of the princess ends this enemy the same way as losing all health.
    if ((transform.position - this.princess.position).magnitude < 1f && !isDead)
    {
      mAnimator.SetTrigger("death");
      isDead = true;
      Destroy(gameObject, 2f);
    }
    else if (InAttackRange() && !isDead)
    {
      Attack();
      mAnimator.SetBool("moving", false);
    }
    else if (!isDead)
    {
      Movement();
      mAnimator.SetBool("moving", true);
    }
    // Checked after the movement branch, so health lost this frame starts the death in the same
    // Update.
    if (health <= 0 && !isDead)
    {
      mAnimator.SetTrigger("death");
      isDead = true;
      Destroy(gameObject, 2f);
    }
  }

  private void Attack()
  {
    if (!isAttackOnCooldown && currentTarget != null)
    {
      mAnimator.SetTrigger("attack");
      audioSource.PlayOneShot(mAttackSound, 2f);
      if (mEnemyType == EnemyType.range)
      {
        GameObject spear = Instantiate(spearPrefab, transform.position, Quaternion.identity);
        // The spear hurts a Box only if its projectile has isFriendly turned off, a setting that
        // comes from the prefab.
        spear.GetComponent<projectile>().target = currentTarget.GetComponent<Transform>();
      }
      else
      {
        currentTarget.health -= damage;
      }

      // The coroutine sets the cooldown flag before its first yield, so the next Update already
      // sees it.
      StartCoroutine(AttackCooldown());
    }
  }

  private IEnumerator AttackCooldown()
  {
    isAttackOnCooldown = true;
    yield return new WaitForSeconds(attackFrequency);
    isAttackOnCooldown = false;
  }

  /// <summary>
  /// Reports whether a Box lies in the probe sphere, and picks the nearest box when there is no
  /// current target or it is not in the sphere.
  /// </summary>
  private bool InAttackRange()
  {
    Collider[] array = Physics.OverlapSphere(this.transform.position + this.transform.forward * this.collisionDetectionScale, this.collisionDetectionScale);
    int i = 0;
    bool result = false;
    for (int j = 0; j < array.Length; j++)
    {
      Vector3 vector = array[j].transform.position - transform.position;
      if (array[j].CompareTag("Box"))
      {
        // The first box found seeds the nearest index, and later boxes replace it only when
        // strictly closer.
        if (!result)
        {
          result = true;
          i = j;
        }
        // Example: boxes at distances 3, then 2, then 2 leave i on the second box, since a tie
        // does not replace it.
        if (vector.magnitude < (array[i].transform.position - transform.position).magnitude)
        {
          i = j;
        }
      }
    }
    // if we dont have a target in reach then we should pick one.
    if ((currentTarget == null || !System.Array.Exists(array, c => c.gameObject == currentTarget.gameObject)) && result)
    {
      // A current target still inside the sphere is kept, even when another box is nearer.
      currentTarget = array[i].GetComponent<BoxHealth>();
    }
    return result;
  }

  private void Movement()
  {
    transform.position = Vector3.MoveTowards(transform.position, princess.position, movementSpeed * Time.deltaTime);
    // MoveTowards can change height, but the look point uses this enemy's own y, so it only turns
    // about the vertical axis.
    transform.LookAt(new Vector3(princess.position.x, transform.position.y, princess.position.z));
  }

  /// <summary>
  /// These values must match collisionDetectionScale in Start, or the gizmo shows the wrong area.
  /// </summary>
  private void OnDrawGizmos()
  {
    if (Gizmos.color != Color.red)
    {
      Gizmos.color = Color.red;
    }
    Vector3 position = Vector3.zero;
    float radius = 0f;
    switch (mEnemyType)
    {
      case EnemyType.fast:
        position = transform.position + transform.forward * 1f;
        radius = 1f;
        break;
      case EnemyType.tanky:
        position = transform.position + transform.forward * 1f;
        radius = 1f;
        break;
      case EnemyType.range:
        position = transform.position + transform.forward * 5f;
        radius = 5f;
        break;
    }
    Gizmos.DrawSphere(position, radius);
  }
}
