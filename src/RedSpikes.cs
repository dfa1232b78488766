/*
 * Runs one spike's life. Spike shows it, plays the rise animation and then enables its collider
 * for 0.2 seconds, so contact in that time kills a player who is not invincible. It then disables
 * the collider, plays the retract animation and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedSpikes : Super
{
    public IEnumerator Spike()
    {
        print("spike");
        Rendy.enabled = true;
        // Each animation is awaited to the end, so the kill window opens only once the spike is
        // fully up.
        yield return puffermation.RunOnce("spike");
        Collidy.enabled = true;
        yield return new WaitForSeconds(0.2f);
        Collidy.enabled = false;
        yield return puffermation.RunOnce("despike");
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("Player") && !col.collider.GetComponent<Coinman>().invincible)
        {
            col.collider.GetComponent<Coinman>().Die();
        }
    }
}
