/*
 * A one-time button, pressed by the player or by any collider carrying FallingPurplePig. A press
 * sends Trigger to toTrigger and switches to the pressed sprite after the press animation. On a
 * load with ActionDone set, Start sends TriggerInst instead, which lets a target such as
 * Triggerdoor jump straight to its end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedButton : Super
{
    public GameObject toTrigger;
    public Sprite pressed;

    private void Start()
    {
        if (ActionDone)
        {
            Send(true);
            Rendy.sprite = pressed;
        }
    }
    private void OnTriggerEnter2D(Collider2D col) {
        if (!ActionDone)
        {
            if(col.CompareTag("Player") || col.GetComponent<FallingPurplePig>() != null)
            {
                StartCoroutine(Press());
            }
        }
    }

    IEnumerator Press() {
        // ActionDone is set before the animation so that overlapping triggers during it cannot
        // press the button again.
        ActionDone = true;
        Send();
        Audio.comp.SoundEffect("unlock1");
        yield return puffermation.RunOnce("press");
        Rendy.sprite = pressed;
    }

    void Send(bool inst = false)
    {
        if (inst)
        {
            toTrigger.SendMessage("TriggerInst", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            toTrigger.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
        }
    }
}
