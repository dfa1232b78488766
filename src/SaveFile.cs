using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The saved game: inventory, what is done, the area and the checkpoint. Plain fields and lists,
/// so JsonUtility can write it.
/// </summary>
[System.Serializable]
public class SaveFile
{
    [System.Serializable]
    public class Item
    {
        public string name;
        public int count;
    }

    /// <summary>
    /// The file in play, loaded from disk when the game starts.
    /// </summary>
    public static SaveFile currentFile = Load();

    public List<Item> inventory = new List<Item>();
    /// <summary>
    /// Keys of the objects whose ActionDone is set.
    /// </summary>
    public List<string> done = new List<string>();
    public string area = "";
    public bool hasCheckpoint;
    public Vector3 checkpoint;
    public string equippedTool = "";

    private static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, "save.json");
    }

    /// <summary>
    /// The last saved file, or a new one when there is none.
    /// </summary>
    public static SaveFile Load()
    {
        if (File.Exists(FilePath()))
        {
            return JsonUtility.FromJson<SaveFile>(File.ReadAllText(FilePath()));
        }
        return new SaveFile();
    }

    public static void Save(SaveFile file)
    {
        File.WriteAllText(FilePath(), JsonUtility.ToJson(file));
    }

    /// <summary>
    /// Copies the live state the file does not hold yet: the player's position, as the checkpoint,
    /// and the tool in hand.
    /// </summary>
    public static void UpdateData()
    {
        currentFile.checkpoint = Extras.Man().transform.position;
        currentFile.hasCheckpoint = true;
        currentFile.equippedTool = Extras.Man().equippedTool;
    }

    public int NumberInInventory(string name)
    {
        Item item = inventory.Find(i => i.name == name);
        return item == null ? 0 : item.count;
    }

    public bool InventoryHas(string name)
    {
        return NumberInInventory(name) > 0;
    }

    public void InventorySet(string name, int n)
    {
        Item item = inventory.Find(i => i.name == name);
        if (item == null)
        {
            item = new Item { name = name };
            inventory.Add(item);
        }
        item.count = n;
    }

    public void InventoryAdd(string name, int n = 1)
    {
        InventorySet(name, NumberInInventory(name) + n);
    }

    public void InventoryRemove(string name, int n = 1)
    {
        InventorySet(name, NumberInInventory(name) - n);
    }
}
