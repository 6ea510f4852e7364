using UnityEngine;

public class HealthScript : MonoBehaviour
{
    public int health = 3;
    // Update is called once per frame
    void Update()
    {
        // Uses <= so damage that overshoots below zero still removes the object.
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
