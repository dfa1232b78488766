/*
 * A pickup that reacts to either a trigger or a collision with the player. It adds collectibleName
 * to the save inventory, plays a sound, optionally equips the item and shows displayText, then
 * marks itself done and destroys itself. Start removes it at once if it was already collected.
 */
using UnityEngine;

public class CollectObj : Super
{
    public string collectibleName;
    public string displayText = "";
    public bool equip;

    private void Awake()
    {
        // Z is set to 5 before Start runs.
        PosZ = 5f;
    }

    private void Start()
    {
        if (ActionDone)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SaveFile.currentFile.InventoryAdd(collectibleName);
            Extras.Sounds().SoundEffect("coin");
            if (equip)
            {
                Extras.Man().equippedTool = collectibleName;
            }

            // An empty displayText means no message is shown.
            if (displayText != "")
                Extras.GotItemText().Display(displayText);

            ActionDone = true;
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.CompareTag("Player"))
        {
            SaveFile.currentFile.InventoryAdd(collectibleName);
            Extras.Sounds().SoundEffect("coin");
            if (equip)
            {
                Extras.Man().equippedTool = collectibleName;
            }

            if (displayText != "")
                Extras.GotItemText().Display(displayText);

            ActionDone = true;
            Destroy(gameObject);
        }
    }
}
