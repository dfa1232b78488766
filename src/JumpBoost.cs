/*
 * A pickup that sets "doubleJump" to 1. If the save already holds that entry, the pickup removes
 * itself on load, so it can be collected once per save file.
 */
using UnityEngine;

public class JumpBoost : Super
{
    private void Awake()
    {
        PosZ = 5;
    }

    private void Start()
    {
        if (SaveFile.currentFile.InventoryHas("doubleJump"))
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player"))
        {
            SaveFile.currentFile.InventorySet("doubleJump", 1);
            Extras.Sounds().SoundEffect("coin");
            Extras.GotItemText().Display("Double Jump");
            Destroy(gameObject);
        }
    }
}
