/*
 * A collectible that adds one "star", or two when the save holds "richwurst", plays a sound, and
 * uses ActionDone to stay gone on load.
 */
using UnityEngine;

public class Star : Super
{
    private void Start()
    {
        if (ActionDone)
        {
            Destroy(gameObject);
        }

        // This still runs after the Destroy above, because Destroy takes effect only at the end of
        // the frame.
        PosZ = 5;
        Extras.AddMatTo(gameObject, "star", "");
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player"))
        {
            ActionDone = true;
            Audio.comp.SoundEffect("star");
            if (SaveFile.currentFile.InventoryHas("richwurst"))
            {
                SaveFile.currentFile.InventoryAdd("star", 2);
            } else
            {
                SaveFile.currentFile.InventoryAdd("star", 1);
            }
            Destroy(gameObject);
        }
    }
}
