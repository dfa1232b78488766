/*
 * A barrier that costs one matching key. A player who holds "key" plus its colour and collides
 * with it starts Unlock. Unlock takes one key, sets ActionDone, plays the unlock animation between
 * two sounds and destroys the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lock : Super
{
    public string color = "r";
    bool unlocking;

    private void OnCollisionEnter2D(Collision2D collidy)
    {
        if (collidy.collider.CompareTag("Player") && SaveFile.currentFile.InventoryHas("key" + color))
        {
            StartCoroutine(Unlock());
        }
    }

    private void Start()
    {
        if (ActionDone)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Unlock()
    {
        // Repeated collisions during the animation would otherwise each spend another key.
        if (unlocking)
        {
            yield break;
        }
        unlocking = true;
        SaveFile.currentFile.InventoryRemove("key" + color, 1);
        ActionDone = true;
        Extras.Sounds().SoundEffect("unlock1");
        yield return StartCoroutine(GetComponent<Puffermation>().RunOnce("Unlock"));
        Extras.Sounds().SoundEffect("unlock2");
        Destroy(gameObject);
    }
}
