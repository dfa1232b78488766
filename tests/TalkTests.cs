/*
 * Tests the talking characters and the systems around them. Space taps advance the text in
 * Dialogue.talky.box, while the tests follow the save's inventory flags, the background track and
 * the player's face. The local Reload loads the scene without deleting the save, so it shows what
 * each character leaves behind, while Play.Scene always starts from a new SaveFile. The last tests
 * cover the portal, the camera lock for the pigs and the trailing follower.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TalkTests
{
    static string Said => Dialogue.talky.box.text;
    static string Track => Extras.Sounds().CurrentTrack;
    static SaveFile Data => SaveFile.currentFile;

    /// <summary>
    /// Each tap is press, step, release, step, so Space(n) takes 2n frames.
    /// </summary>
    static void Space(int n = 1)
    {
        for (int i = 0; i < n; i++)
            Play.Tap(KeyCode.Space);
    }

    static void Reload()
    {
        // Unlike Play.Scene, this keeps the save, so flags such as "gavegold" carry over.
        SceneManager.LoadScene("Test");
        Host.Step();
    }

    [Fact]
    public void TalkSongTalksOnSpaceInRangeAndRestoresTheTrack()
    {
        TalkSong npc = null;
        var man = Play.Scene(() =>
        {
            npc = World.Thing("Npc", 5, 0).AddComponent<TalkSong>();
            npc.text = new[] { "Hi.", "Bye." };
            npc.song = "tune";
        });
        var cue = Extras.SpaceText();
        Extras.Sounds().SetBackgroundTrack("farm");
        // From x 0 the npc at 5 is out of range, so Space says nothing and the cue stays hidden.
        // At x 4 the cue shows one unit above the npc.
        Space();
        Assert.Equal("", Said);
        Assert.False(cue.Rendy.enabled);

        man.PosX = 4;
        Host.Step();
        Assert.True(cue.Rendy.enabled);
        Assert.Equal(new Vector2(5, 1), (Vector2)cue.transform.position);
        Space();
        // While talking, the track switches to the npc's song and the cue hides. After the last
        // line the text empties and "farm" returns, and a further Space starts nothing while the
        // player stays put.
        Assert.Equal("Hi.", Said);
        Assert.Equal("tune", Track);
        Assert.False(cue.Rendy.enabled);
        Space();
        Assert.Equal("Bye.", Said);
        Space();
        Assert.Equal("", Said);
        Assert.Equal("farm", Track);
        Space();
        Assert.Equal("", Said);

        // Stepping out of range once lets the talk start over on return.
        man.PosX = 0;
        Host.Step();
        man.PosX = 4;
        Space();
        Assert.Equal("Hi.", Said);
    }

    [Fact]
    public void BratguyTakesTheGoldenBratwurstAndOpensTheShop()
    {
        Bratguy brat = null;
        Play.Scene(() => brat = World.Thing("Bratguy", 1, 0).AddComponent<Bratguy>());
        Space();
        Assert.Equal("...", Said);

        // Build runs after Play.Scene has made the new SaveFile, so the goldbrat added here is
        // held when Bratguy starts.
        Play.Scene(() =>
        {
            brat = World.Thing("Bratguy", 1, 0).AddComponent<Bratguy>();
            Data.InventoryAdd("goldbrat");
        });
        Space(3);
        Host.Step();
        Assert.Equal("WAIT! IS THAT WHAT I THINK IT IS?!", Said);
        Assert.Equal("happy", brat.puffermation.Current);
        // Four more taps take the goldbrat and show the UseEffect, but "gavegold" is only stored a
        // second later.
        Space(4);
        Assert.False(Data.InventoryHas("goldbrat"));
        Assert.False(Data.InventoryHas("gavegold"));
        Assert.True(Extras.GetInstance<UseEffect>().Rendy.enabled);
        Play.Seconds(1);
        Assert.Equal(1, Data.NumberInInventory("gavegold"));
        Assert.Equal("Ah... You are home, little bratwurst.", Said);
        Space(2);
        Assert.Equal("happy", brat.puffermation.Current);

        // The direct reload keeps "gavegold", so Bratguy opens with the shop line.
        Reload();
        Space();
        Assert.Equal("Wanna buy something?", Said);
    }

    [Fact]
    public void ShopItemSellsForStarsAndBucksOnceGoldIsGiven()
    {
        ShopItem item = null;
        var man = Play.Scene(() =>
        {
            item = World.Thing("Hat", 0.5f, 0).AddComponent<ShopItem>();
            item.starPrice = 10;
            item.bratPrice = 2;
            item.itemName = "hat";
            item.itemDisplayName = "Hat";
            item.itemDescription = "Warm.";
            item.requiresGold = true;
        });
        var line = Dialogue.talky.shopLine;
        Data.InventorySet("star", 10);
        Data.InventorySet("bratbuck", 2);
        // With requiresGold set, the offer stays hidden and nothing sells until "gavegold" is
        // held, even with both prices covered.
        Play.Tap(KeyCode.Return);
        Assert.Equal("", line.text);
        Assert.False(Data.InventoryHas("hat"));

        Data.InventoryAdd("gavegold");
        Data.InventorySet("star", 9);
        // With 9 stars the offer shows the name, description and both prices. 10 stars with 1 buck
        // still buys nothing, and walking to x 3 clears the line.
        Play.Tap(KeyCode.Return);
        Assert.Equal("Hat\nWarm.\n/10 stars/  2 bratwurst bucks/", line.text);
        Data.InventorySet("star", 10);
        Data.InventorySet("bratbuck", 1);
        Play.Tap(KeyCode.Return);
        Assert.False(Data.InventoryHas("hat"));
        man.PosX = 3;
        Host.Step();
        Assert.Equal("", line.text);

        man.PosX = 0;
        Data.InventorySet("bratbuck", 2);
        // Covering both prices buys on the press. 10 - 10 stars and 2 - 2 bucks leave 0 of each,
        // the line clears and the item is destroyed.
        Play.Tap(KeyCode.Return);
        Assert.Equal(1, Data.NumberInInventory("hat"));
        Assert.Equal(0, Data.NumberInInventory("star"));
        Assert.Equal(0, Data.NumberInInventory("bratbuck"));
        Assert.Equal("", line.text);
        Assert.False(item);
    }

    [Fact]
    public void PancakeTalksByThePortalPass()
    {
        foreach (var pass in new[] { false, true })
        {
            Play.Scene(() =>
            {
                World.Thing("Pancake", 1, 0).AddComponent<PortalPancake>();
                if (pass)
                    Data.InventoryAdd("portalpass");
            });
            Space(2);
            Assert.Equal(pass ? "I am Mr. Pancake." : "I am Mr Pancake.", Said);
        }
    }

    [Fact]
    public void RedtangleMeetsTalksTakesTheVorbAndLeaves()
    {
        TriggerAppear wall = null;
        Redtangle red = null;
        GameObject zone = null;
        var man = Play.Scene(() =>
        {
            wall = World.Thing("Wall", 8, 0).AddComponent<TriggerAppear>();
            red = World.Thing("Redtangle", 5, 0).AddComponent<Redtangle>();
            red.redThings = new[] { wall.gameObject };
            zone = World.Zone("Zone", 0, 0);
            zone.AddComponent<Trigger>().toTrigger = red.gameObject;
        });
        var face = man.GetComponent<Coinmations>().puffermation;
        // The zone starts the talk on touch and stores "redtangleEncountered".
        Host.Touch(man.gameObject, zone);
        Assert.Equal("Hello there.", Said);
        Assert.True(Data.InventoryHas("redtangleEncountered"));
        Space(6);
        man.PosX = 4;
        Space();
        Assert.Equal("Don't engage in conversation. Find the green orb on the west side of this farm.", Said);
        Space();

        // Meeting again with "vorb" held takes it after three taps, and the next line comes a
        // second later.
        Data.InventoryAdd("vorb");
        Host.Untouch(man.gameObject, zone);
        Host.Touch(man.gameObject, zone);
        Assert.Equal("Ah, you're back.", Said);
        Space(3);
        Assert.False(Data.InventoryHas("vorb"));
        Play.Seconds(1);
        Assert.Equal("It is finally in my possession!", Said);
        // Partway through, the face becomes "determined" and the wall's collider goes off. At the
        // end the Redtangle is gone, the wall is back, the track is "farm" and the flag is
        // removed, and a reload keeps it that way.
        Space(11);
        Assert.Equal("determined", face.Current);
        Assert.False(wall.Collidy.enabled);
        Space(5);
        Assert.False(red);
        Assert.True(wall.Collidy.enabled);
        Assert.Equal("none", face.Current);
        Assert.Equal("farm", Track);
        Assert.False(Data.InventoryHas("redtangleEncountered"));

        Reload();
        Assert.False(red);
        Assert.True(wall.Collidy.enabled);
    }

    [Fact]
    public void FirstVorbBlocksTheExitAndSpeaks()
    {
        TriggerAppear wall = null;
        FirstVorb vorb = null;
        var man = Play.Scene(() =>
        {
            wall = World.Thing("Wall", 8, 0).AddComponent<TriggerAppear>();
            vorb = World.Zone("Vorb", 1, 0).AddComponent<FirstVorb>();
            vorb.redThing = wall.gameObject;
        });
        // Touching the Vorb stores it, turns the wall's collider on, starts the talk, shows its
        // name in the popup and hides its sprite. It is destroyed only on the sixth tap.
        Host.Touch(man.gameObject, vorb.gameObject);
        Assert.Equal(1, Data.NumberInInventory("vorb"));
        Assert.True(wall.Collidy.enabled);
        Assert.Equal("Excellent...", Said);
        Assert.Equal("Vorb of the Field", Extras.GotItemText().GetComponent<TextMesh>().text);
        Assert.False(vorb.Rendy.enabled);
        Space(5);
        Assert.True(vorb);
        Space();
        Assert.False(vorb);

        Reload();
        Assert.False(vorb);
        Assert.True(wall.Collidy.enabled);
    }

    [Fact]
    public void FrankTalksWhenHitAndShrinksAway()
    {
        Frank frank = null;
        var man = Play.Scene(() => frank = World.Thing("Frank", 1, 0).AddComponent<Frank>());
        // A touch by a non-player object leaves Frank silent.
        Host.Touch(World.Thing("Rock", 1, 1), frank.gameObject);
        Assert.Equal("", Said);
        // The player's touch plays "!frank". Twelve taps end the talk with the track at "none" and
        // the collider off, and Frank is gone a second later.
        Host.Touch(man.gameObject, frank.gameObject);
        Assert.Equal("OUCH!", Said);
        Assert.Equal("!frank", Track);
        Space(12);
        Assert.Equal("none", Track);
        Assert.False(frank.Collidy.enabled);
        Assert.True(frank);
        Play.Seconds(1);
        Assert.False(frank);

        Reload();
        Assert.False(frank);
    }

    [Fact]
    public void PortalTeleportsWithThePassAndChangesTheArea()
    {
        // teleporting is static and outlives a test, so it is reset first.
        Portal.teleporting = false;
        GameObject portal = null;
        var man = Play.Scene(() =>
        {
            portal = World.Zone("Portal", 1, 0);
            portal.AddComponent<Portal>().Set("tPos", new Vector2(10, 5)).area = "castle";
        });
        Host.Touch(man.gameObject, portal);
        Host.Step();
        Assert.False(Portal.teleporting);
        Assert.True(man.Rendy.enabled);
        Host.Untouch(man.gameObject, portal);

        Data.InventoryAdd("portalpass");
        // With the pass, the player hides and stays at x 0 through 0.9 seconds (55 frames). After
        // 0.1 more (7 frames) the player and camera stand at (10, 5), and the area and track
        // become "castle".
        Host.Touch(man.gameObject, portal);
        Assert.False(man.Rendy.enabled);
        Play.Seconds(0.9f);
        Assert.Equal(0, man.PosX);
        Play.Seconds(0.1f);
        Assert.Equal(new Vector2(10, 5), (Vector2)man.transform.position);
        Assert.Equal(new Vector2(10, 5), (Vector2)Camera.main.transform.position);
        Assert.True(man.Collidy.enabled);
        Assert.False(Portal.teleporting);
        Assert.Equal("castle", Data.area);
        Assert.Equal("castle", Track);
    }

    [Fact]
    public void CameraFollowsUnlessLockedForThePigs()
    {
        BouncypigSpawner spawner = null;
        var man = Play.Scene(() =>
        {
            spawner = World.Thing("Spawner", 20, 0).AddComponent<BouncypigSpawner>();
            spawner.pig = Host.Prefab("Pig");
            spawner.pig.AddComponent<BouncypigChild>().enabled = false;
            spawner.lockPos = new Vector2(20, 3);
            spawner.appearOnDefeat = new GameObject[0];
        });
        var cam = Camera.main.transform;
        // Unlocked, the camera follows the player at z -10.
        man.transform.position = new Vector3(3, 2);
        Host.Step();
        Assert.Equal(new Vector3(3, 2, -10), cam.position);

        spawner.Trigger();
        man.PosX = 6;
        Host.Step();
        Assert.Equal(new Vector3(20, 3, -10), cam.position);
        // Twelve defeats keep the camera at x 20. The thirteenth returns it to the player at (6,
        // 2).
        for (int i = 0; i < 12; i++)
            spawner.PigDefeated();
        Host.Step();
        Assert.Equal(20, cam.position.x);
        spawner.PigDefeated();
        Host.Step();
        Assert.Equal(new Vector3(6, 2, -10), cam.position);
    }

    [Fact]
    public void FollowerTrailsThePlayer()
    {
        FollowPlayer pet = null;
        var man = Play.Scene(() => pet = World.Thing("Pet", -1, 0).AddComponent<FollowPlayer>());
        Host.Press(KeyCode.RightArrow);
        Host.Step(12);
        Host.Release(KeyCode.RightArrow);
        // After 12 frames walking right, oldPositions holds 10 entries with rising x. The newest
        // is one frame of movement (speed / 60) behind the current x.
        var old = man.oldPositions;
        Assert.Equal(10, old.Count);
        for (int i = 1; i < 10; i++)
            Assert.True(old[i].x > old[i - 1].x);
        Assert.Equal(man.PosX - man.speed / 60, old[9].x, 3);

        Host.Step();
        man.PosX = 0;
        // The pet settles 0.25 from the player: at 0.25 after the player goes to 0, and at 4.75
        // after 5. One step after the jump to 5 it is at 2.7.
        Play.Seconds(1);
        Assert.Equal(0.25f, pet.PosX, 2);
        man.PosX = 5;
        Host.Step();
        Assert.Equal(2.7f, pet.PosX, 3);
        Play.Seconds(1);
        Assert.Equal(4.75f, pet.PosX, 2);
        // Going to -5 mirrors this, reaching -2.7 after one step, and the pet turns to a y
        // rotation of 180.
        man.PosX = -5;
        Host.Step();
        Assert.Equal(-2.7f, pet.PosX, 3);
        Assert.Equal(180, pet.transform.rotation.eulerAngles.y);
    }
}
