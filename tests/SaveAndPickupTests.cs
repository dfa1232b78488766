/*
 * Tests saving, dying and pickups. Play.Scene starts from a deleted save and a new SaveFile, and
 * poles write the checkpoint and inventory. Dying, or Play.Reload, brings back the last save and
 * rebuilds the scene. Each test then compares what survives: inventory counts, the equipped tool,
 * the checkpoint and whether taken pickups or opened doors return. Destroyed Unity objects convert
 * to false, which the bool asserts use.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveAndPickupTests
{
    /// <summary>
    /// Takes a component so a Coinman can be passed straight in.
    /// </summary>
    static void Touch(Component a, GameObject b) => Host.Touch(a.gameObject, b);

    /// <summary>
    /// Reads the got-item display; an empty string means nothing is shown.
    /// </summary>
    static string Popup() => Extras.GotItemText().GetComponent<TextMesh>().text;

    [Fact]
    public void DyingLoadsTheLastSaveAndTheSceneAgain()
    {
        GameObject pole = null, key = null, coin = null, box = null;
        var man = Play.Scene(() =>
        {
            pole = World.Zone("Pole", 5, 0);
            pole.AddComponent<Pole>();
            key = World.Zone("Key", 2, 0);
            key.AddComponent<Key>();
            coin = World.Zone("Coin", 8, 0);
            coin.AddComponent<CollectObj>().collectibleName = "coin";
            box = World.Thing("Box", 12, 0);
            box.AddComponent<Boxling>();
        });
        // The key, tool and pole come before the coin, so the save made at the pole at x 5 holds
        // the key and the flipper but not the coin.
        Touch(man, key);
        man.equippedTool = "flipper";
        man.transform.position = pole.transform.position;
        Touch(man, pole);
        Touch(man, coin);
        Assert.True(SaveFile.currentFile.InventoryHas("coin"));

        // Touching the Boxling kills the player. One step later the old Coinman is destroyed and a
        // new one stands at the pole's x 5. A Key with no color set counts as "keyr". The taken
        // key stays gone, while the unsaved coin returns.
        Touch(man, box);
        Host.Step();
        Assert.False(man);
        man = Extras.Man();
        Assert.Equal(5, man.PosX);
        Assert.Equal("flipper", man.equippedTool);
        Assert.Equal(1, SaveFile.currentFile.NumberInInventory("keyr"));
        Assert.Equal(0, SaveFile.currentFile.NumberInInventory("coin"));
        Assert.False(key);
        Assert.True(coin);
    }

    [Fact]
    public void APoleSavesTheGameToDisk()
    {
        GameObject pole = null, star = null;
        var man = Play.Scene(() =>
        {
            pole = World.Zone("Pole", 4, 1);
            pole.AddComponent<Pole>();
            star = World.Zone("Star", 2, 0);
            star.AddComponent<Star>();
        });
        // The star is taken before the pole. The file read back from disk therefore has one star,
        // one done entry equal to the one in memory, and the checkpoint (4, 1).
        Touch(man, star);
        man.transform.position = pole.transform.position;
        Touch(man, pole);
        Assert.Equal("orange", pole.GetComponent<Puffermation>().Current);

        var saved = SaveFile.Load();
        Assert.Equal(1, saved.NumberInInventory("star"));
        Assert.Single(saved.done);
        Assert.Equal(SaveFile.currentFile.done, saved.done);
        Assert.True(saved.hasCheckpoint);
        Assert.Equal(4, saved.checkpoint.x);
        Assert.Equal(1, saved.checkpoint.y);

        // The pole's animation is "orange" while it is touched and "yellow" once the player
        // leaves.
        Host.Untouch(man.gameObject, pole);
        Assert.Equal("yellow", pole.GetComponent<Puffermation>().Current);
    }

    [Fact]
    public void PickupsFillTheInventoryAndAreGoneForGood()
    {
        GameObject tool = null, coin = null, key = null, star = null, star2 = null, boost = null;
        var man = Play.Scene(() =>
        {
            tool = World.Thing("FlipperItem", 1, 0);
            var item = tool.AddComponent<CollectObj>();
            item.collectibleName = "flipper";
            item.displayText = "Flipper";
            item.equip = true;
            coin = World.Zone("Coin", 2, 0);
            coin.AddComponent<CollectObj>().collectibleName = "coin";
            key = World.Zone("Key", 3, 0);
            key.AddComponent<Key>().color = "b";
            star = World.Zone("Star", 4, 0);
            star.AddComponent<Star>();
            star2 = World.Zone("Star", 5, 0);
            star2.AddComponent<Star>();
            boost = World.Zone("Boost", 6, 0);
            boost.AddComponent<JumpBoost>();
        });
        var file = SaveFile.currentFile;
        // A plain coin fills the inventory with no popup. The tool has equip set, so it is
        // equipped and its displayText is shown.
        Touch(man, coin);
        Assert.Equal(1, file.NumberInInventory("coin"));
        Assert.Equal("", Popup());
        Touch(man, tool);
        Assert.Equal(1, file.NumberInInventory("flipper"));
        Assert.Equal("flipper", man.equippedTool);
        Assert.Equal("Flipper", Popup());

        Touch(man, key);
        Assert.Equal(1, file.NumberInInventory("keyb"));
        // The first star adds 1. With "richwurst" held, the second adds 2, giving 1 + 2 = 3.
        Touch(man, star);
        Assert.Equal(1, file.NumberInInventory("star"));
        file.InventoryAdd("richwurst");
        Touch(man, star2);
        Assert.Equal(3, file.NumberInInventory("star"));
        // JumpBoost stores "doubleJump" and shows "Double Jump" until 3 seconds (181 frames) pass.
        Touch(man, boost);
        Assert.Equal(1, file.NumberInInventory("doubleJump"));
        Assert.Equal("Double Jump", Popup());
        Play.Seconds(3);
        Assert.Equal("", Popup());

        // After saving and dying, none of the taken pickups is built again.
        Play.Reload();
        Assert.Null(Extras.GetInstance<CollectObj>());
        Assert.Null(Extras.GetInstance<Key>());
        Assert.Null(Extras.GetInstance<Star>());
        Assert.Null(Extras.GetInstance<JumpBoost>());
    }

    [Fact]
    public void ALockOpensWithTheKeyOfItsColorAndSpendsIt()
    {
        GameObject door = null;
        var man = Play.Scene(() =>
        {
            door = World.Thing("Lock", 2, 0);
            door.AddComponent<Lock>().color = "g";
            door.GetComponent<Puffermation>().anims.Add(new Puffermation.Anim { name = "Unlock", frames = new Sprite[6] });
        });
        var file = SaveFile.currentFile;
        // A red key neither opens the green lock nor is spent.
        file.InventoryAdd("keyr");
        Touch(man, door);
        Play.Seconds(1);
        Assert.True(door);
        Assert.Equal(1, file.NumberInInventory("keyr"));

        Host.Untouch(man.gameObject, door);
        // With two green keys the lock opens, spends one, and is gone a second later.
        file.InventoryAdd("keyg", 2);
        Touch(man, door);
        // A second bump while it opens spends nothing more.
        Host.Untouch(man.gameObject, door);
        Touch(man, door);
        Play.Seconds(1);
        Assert.False(door);
        Assert.Equal(1, file.NumberInInventory("keyg"));
    }

    [Fact]
    public void DropsShowWhenTheirOwnerIsBeaten()
    {
        GameObject boss = null, box = null, key = null;
        var man = Play.Scene(() =>
        {
            // The Drop starts before its owner, and the key after both.
            boss = World.Thing("Boss", 10, 0);
            var drop = boss.AddComponent<Drop>();
            boss.AddComponent<BigDude>().Set("health", 1);
            key = World.Zone("Key", 0, 5);
            key.AddComponent<Key>();
            drop.drops = new List<GameObject> { key };
            var coin = Host.Prefab("Coin");
            coin.AddComponent<Collider2D>();
            coin.AddComponent<Rigidbody2D>();
            coin.AddComponent<CollectObj>();
            box = World.Thing("Box", -10, 0);
            box.AddComponent<Boxling>();
            box.AddComponent<Drop>().drops = new List<GameObject> { coin };
        });
        // Both drops wait: the key is inactive and no copy of the coin prefab exists yet.
        Assert.False(key.activeInHierarchy);
        Assert.Null(Extras.GetInstance<CollectObj>());

        // Touching the boss from 2 above takes its single health point, and the Boxling is stomped
        // too. 0.6 seconds later the boss is gone and the key shows near the boss's x of 10.
        man.transform.position = boss.transform.position + new Vector3(0, 2);
        Touch(man, boss);
        Play.Stomp(man, box);
        var at = box.transform.position;
        Play.Seconds(0.6f);
        Assert.False(boss);
        Assert.True(key.activeInHierarchy);
        Assert.InRange(key.transform.position.x, 9, 11);

        // The Boxling's drop is a clone of the coin prefab, placed within 1.25 of where the
        // Boxling stood and already moving.
        var copy = Extras.GetInstance<CollectObj>();
        Assert.Equal("Coin(Clone)", copy.gameObject.name);
        Assert.InRange(Vector2.Distance(copy.transform.position, at), 0, 1.25f);
        Assert.NotEqual(0, copy.Rigidy.velocity.magnitude);

        // A taken reward stays taken after a reload.
        Touch(man, key);
        Play.Reload();
        Assert.Null(Extras.GetInstance<Key>());
        Assert.Equal(1, SaveFile.currentFile.NumberInInventory("keyr"));
    }

    [Fact]
    public void SpikesKillOnTouchButNotWhileHidden()
    {
        GameObject spike = null, tiny = null;
        var man = Play.Scene(() =>
        {
            spike = World.Thing("Spike", 2, 0);
            spike.AddComponent<Spike>().Set("blink", true);
            tiny = World.Zone("Tiny", 4, 0);
            tiny.AddComponent<Tinyspike>();
        });
        // With blink set, the spike is hidden at 1.6 seconds (97 frames) and a touch leaves the
        // player alive. After another 1.6 seconds, a touch kills.
        Play.Seconds(1.6f);
        Assert.False(spike.GetComponent<SpriteRenderer>().enabled);
        Touch(man, spike);
        Host.Step();
        Assert.True(man);

        Play.Seconds(1.6f);
        Touch(man, spike);
        Host.Step();
        Assert.False(man);

        man = Extras.Man();
        // A Tinyspike kills the new player on touch.
        Touch(man, tiny);
        Host.Step();
        Assert.False(man);
    }

    [Fact]
    public void TriggersOpenDoorsAndShowHiddenThings()
    {
        GameObject zone = null, hidden = null, button = null, door = null;
        var man = Play.Scene(() =>
        {
            hidden = World.Thing("Hidden", 3, 0);
            hidden.AddComponent<Spike>();
            hidden.AddComponent<TriggerAppear>();
            zone = World.Zone("Zone", 2, 0);
            zone.AddComponent<Trigger>().toTrigger = hidden;
            door = World.Thing("Door", 6, 0);
            door.AddComponent<Triggerdoor>();
            door.GetComponent<Puffermation>().anims.Add(new Puffermation.Anim { name = "blink", frames = new Sprite[6] });
            button = World.Zone("Button", 5, 0);
            button.AddComponent<RedButton>().toTrigger = door;
        });
        // The hidden spike has its renderer and collider off until the zone's Trigger shows it.
        Assert.False(hidden.GetComponent<SpriteRenderer>().enabled);
        Assert.False(hidden.GetComponent<Collider2D>().enabled);
        Touch(man, zone);
        Assert.True(hidden.GetComponent<SpriteRenderer>().enabled);
        Assert.True(hidden.GetComponent<Collider2D>().enabled);

        // The button removes the door between 0.25 and 0.75 seconds after the press, and the door
        // stays gone after a reload.
        Touch(man, button);
        Play.Seconds(0.25f);
        Assert.True(door);
        Play.Seconds(0.5f);
        Assert.False(door);

        Play.Reload();
        Assert.False(door);
    }
}
