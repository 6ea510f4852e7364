using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
  public GameObject princess;
  public GameObject startPoint;

  // Update is called once per frame
  void Update()
  {
    // Each step starts from where this object is, so it walks on toward the princess.
    this.transform.position = Vector3.MoveTowards(this.transform.position, princess.transform.position, 3 * Time.deltaTime);
    this.transform.LookAt(princess.transform.position);
  }
}
