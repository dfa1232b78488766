using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an item leaving the player as it is handed over.
/// </summary>
public class UseEffect : Super
{
    public IEnumerator LoseItem(string name)
    {
        SaveFile.currentFile.InventoryRemove(name, 1);
        Extras.AddMatTo(gameObject, name, "");
        transform.position = Extras.Man().transform.position;
        Rendy.enabled = true;
        yield return new WaitForSeconds(1);
        Rendy.enabled = false;
    }
}
