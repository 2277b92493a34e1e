/*
 * Stores, in one static field, the last checkpoint a Player-tagged collider entered.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public static Checkpoint currentCheckpoint;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            currentCheckpoint = this;
        }
    }
}
