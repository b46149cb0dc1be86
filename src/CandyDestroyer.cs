/*
 * Removes any Candy-tagged object that enters this trigger collider; other objects pass untouched.
 */
using UnityEngine;

public class CandyDestroyer : MonoBehaviour
{
    public GameController gameController;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Candy"))
        {
            Destroy(other.gameObject);
        }

    }
}
