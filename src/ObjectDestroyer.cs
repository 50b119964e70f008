using UnityEngine;

public class ObjectDestroyer: MonoBehaviour
{
    // When another 2D collider is inside the Destroyer trigger collider, destroy it
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Everything that enters is destroyed, which also takes performers out of the score list.
        Destroy(collision.gameObject);
    }
}
