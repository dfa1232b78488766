/*
 * An item for sale in the shop. While the player is within dist, its name, description and price
 * appear in Dialogue's shop panel, and pressing Return buys it if the save holds enough "star" and
 * "bratbuck". Buying subtracts both prices, adds one itemName, clears the panel and destroys the
 * item. ActionDone keeps a bought item gone on load.
 */
using UnityEngine;

public class ShopItem : Super
{
    public int starPrice = 100;
    public int bratPrice = 0;
    float dist = 1;
    public string itemName;
    public string itemDisplayName;
    public string itemDescription;
    public bool requiresGold;
    public GameObject shopkeeper;
    /// <summary>
    /// The display text is built once in Start, and the brat price is included only when it is
    /// nonzero. For example, starPrice 100 with bratPrice 5 gives the price line /100 stars/  5
    /// bratwurst bucks/.
    /// </summary>
    string displayText = "";
    /// <summary>
    /// Records whether the player was in range last frame, so the panel is cleared once on leaving
    /// range instead of every frame while the player is away.
    /// </summary>
    bool lastWas;



    void Buy()
    {
        SaveFile.currentFile.InventoryRemove("star", starPrice);
        SaveFile.currentFile.InventoryRemove("bratbuck", bratPrice);
        SaveFile.currentFile.InventoryAdd(itemName, 1);
        Dialogue.talky.ShopItem("");
        Extras.Sounds().SoundEffect("coin");
        ActionDone = true;
        Destroy(gameObject);
    }

    void Start()
    {
        if (ActionDone)
        {
            Destroy(gameObject);
        }
        if (bratPrice == 0) {
            displayText = itemDisplayName + "\n" + itemDescription + "\n/" + starPrice.ToString() + " stars/"; 
        }
        else
        {
            displayText = itemDisplayName + "\n" + itemDescription + "\n/" + starPrice.ToString() + " stars/  " + bratPrice.ToString() + " bratwurst bucks/";
        }
    }

    void Update()
    {
        // Items marked requiresGold stay inert, showing no text and accepting no purchase, until
        // "gavegold" is in the save.
        if (requiresGold && !SaveFile.currentFile.InventoryHas("gavegold")) {
            return;
        }

        if (Vector2.Distance(transform.position, Extras.Man().transform.position) < dist)
        {
            Dialogue.talky.ShopItem(displayText);

            if (Input.GetKeyDown(KeyCode.Return) && SaveFile.currentFile.NumberInInventory("star") >= starPrice && SaveFile.currentFile.NumberInInventory("bratbuck") >= bratPrice)
            {
                Buy();
            }

            lastWas = true;
        }
        else
        {
            if (lastWas)
            {
                Dialogue.talky.ShopItem("");
            }
            lastWas = false;
        }
    }
}
