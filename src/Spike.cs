/*
 * A hazard that kills the player on either trigger or collision contact. When blink is set, it
 * cycles: wait rate seconds, disable the collider and shrink, hide, wait again, show and grow,
 * then re-enable the collider. The waits use real time, so they ignore the time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spike : Super
{
    [SerializeField] bool blink = false;
    [SerializeField] float rate = 1.5f;

    IEnumerator Blink()
    {
        // The loop runs forever even while blink is off and checks it each frame, so blinking can
        // be switched on later.
        while(true)
        {
            if (blink)
            {
                yield return new WaitForSecondsRealtime(rate);
                // The collider goes off before the shrink and comes back only after the grow, so
                // the spike can kill only while fully shown.
                Collidy.enabled = false;
                yield return GetComponent<Puffermation>().RunOnce("shrink");
                Rendy.enabled = false;
                yield return new WaitForSecondsRealtime(rate);
                Rendy.enabled = true;
                yield return GetComponent<Puffermation>().RunOnce("grow");
                Collidy.enabled = true;
            }
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.CompareTag("Player")) {
            col.GetComponent<Coinman>().Die();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("Player"))
        {
            col.collider.GetComponent<Coinman>().Die();
        }
    }

    void Start()
    {
        StartCoroutine(Blink());
    }
}
