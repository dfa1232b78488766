/*
 * A checkpoint. When the player enters, it turns orange, refreshes the save data and writes the
 * current file; when the player leaves, it turns yellow.
 */
using UnityEngine;

public class Pole : Super
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            puffermation.Current = "orange";
            SaveFile.UpdateData();
            SaveFile.Save(SaveFile.currentFile);
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            puffermation.Current = "yellow";
        }
    }
}
