using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
  public GameObject princess;
  public GameObject startPoint;

  // Update is called once per frame
  void Update()
  {
    // The start point is the origin of each step, so this object stays about one step from
    // startPoint and does not move forward.
    this.transform.position = Vector3.MoveTowards(startPoint.transform.position, princess.transform.position, 3 * Time.deltaTime);
    this.transform.LookAt(princess.transform.position);
  }
}
