/*
 * A Vorb pickup. When the player touches it, it adds "vorb" to the inventory, sets ActionDone,
 * sends Trigger to redThing and plays a taunting speech, then destroys itself. On a later load
 * with ActionDone already set, Start resends Trigger and removes the pickup at once, so the linked
 * object still reacts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstVorb : Super
{
    string[] speech = new string[]
    {
        "Excellent...",
        "Why don't you bring it to your beloved Redtangle now...",
        "After all, you have no other choice.",
        "I have blocked off this farm's only exit.",
        "Might as well just bring me the Vorb.",
        "NOW DO IT! AND DON'T KEEP ME WAITING!"
    };
    public GameObject redThing;

    void Start()
    {
        if (ActionDone)
        {
            redThing.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player"))
        {
            StartCoroutine(Collect());
        }
    }

    IEnumerator Collect()
    {
        SaveFile.currentFile.InventoryAdd("vorb", 1);
        ActionDone = true;
        redThing.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
        Extras.Sounds().SoundEffect("coin");
        Extras.GotItemText().Display("Vorb of the Field");
        // Only the renderer is hidden, not the whole object, so this coroutine keeps running
        // through the speech before Destroy.
        Rendy.enabled = false;
        yield return Dialogue.talky.Box(speech);
        Destroy(gameObject);
    }
}
