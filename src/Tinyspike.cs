/*
 * A small hazard, placed at depth 4 with the "tinyspike" material, that kills the player on
 * trigger contact.
 */
using UnityEngine;

public class Tinyspike : Super
{
    private void Awake()
    {
        PosZ = 4;
        Extras.AddMatTo(gameObject, "tinyspike", "");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<Coinman>().Die();
        }
    }
}
