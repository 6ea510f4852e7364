/*
 * Spins the spawner parent every frame. Each time timer passes nextSpawn, it instantiates one
 * enemy prefab chosen by a 0–100 roll and picks a fresh delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
  public List<GameObject> enemyPrefabs = new List<GameObject>();
  public List<int> enemyOdds = new List<int>();
  public float nextSpawn = 3f;
  public GameObject enemySpawnerParent;
  private float spawnAngle;
  public float spawnRange;
  public float timer;
  public float rotationSpeed = 10f;

  // Start is called before the first frame update
  void Start()
  {
  }

  void Spawner()
  {
    int roll = Random.Range(0, 101);
    var enemyPrefabToSpawn = enemyPrefabs[0];
    for (int i = 0; i < enemyOdds.Count; i++)
    {
      // enemyOdds works as ascending cumulative cutoffs. With 60 and 100, a roll of 60 picks
      // prefab 0 and 61 picks prefab 1. A roll above every cutoff keeps prefab 0.
      if (roll <= enemyOdds[i])
      {
        enemyPrefabToSpawn = enemyPrefabs[i];
        break;
      }
    }
    Instantiate(enemyPrefabToSpawn, transform.position, Quaternion.identity);
    // The integer overload excludes the maximum, so the next delay is a whole number from 3 to 9
    // seconds.
    nextSpawn = Random.Range(3, 10);
    timer = 0f;
  }

  private void Update()
  {
    enemySpawnerParent.transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
    timer += Time.deltaTime;
    if (timer > nextSpawn)
    {
      this.Spawner();
    }
  }
}
