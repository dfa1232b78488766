/*
 * A coloured key. When the player touches it, through either a trigger or a solid collision, it
 * adds one "key" plus its colour to the inventory, for example "keyr" with the default colour.
 * ActionDone keeps it removed after collection. Lock checks and spends the same item name.
 */
using UnityEngine;

public class Key : Super
{
    public string color = "r";

    private void Awake()
    {
        PosZ = 5;
        Extras.AddMatTo(gameObject, "key", color);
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
            SaveFile.currentFile.InventoryAdd("key" + color, 1);
            ActionDone = true;
            Extras.Sounds().SoundEffect("coin");
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.CompareTag("Player")) {
            SaveFile.currentFile.InventoryAdd("key" + color, 1);
            ActionDone = true;
            Extras.Sounds().SoundEffect("coin");
            Destroy(gameObject);
        }
    }
}
