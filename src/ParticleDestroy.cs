using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    // Destroy is called again each frame, but the object is removed 3 seconds after the first
    // call.
    Destroy(gameObject, 3f);
  }
}
