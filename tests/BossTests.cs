using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Host.Touch does nothing for a pair already in contact, so the pair is parted first (sending
    /// Exit if they touched) and every call delivers a fresh Enter.
    /// </summary>
    static void Touch(GameObject a, GameObject b)
    {
        Host.Untouch(a, b);
        Host.Touch(a, b);
    }

    /// <summary>
    /// The zone is the Drop's only entry; the first test checks it starts inactive, and Beaten
    /// checks it is active once the boss is gone.
    /// </summary>
    static GameObject Reward(GameObject boss)
    {
        var reward = World.Zone("Reward", 0, 0);
        boss.AddComponent<Drop>().drops = new List<GameObject> { reward };
        return reward;
    }

    /// <summary>
    /// Host.Prefab makes an object that is never awoken or updated, so only live copies made from
    /// it run; the trigger collider makes touching a key send OnTriggerEnter2D.
    /// </summary>
    static GameObject KeyPrefab()
    {
        var key = Host.Prefab("Key");
        key.AddComponent<Collider2D>().isTrigger = true;
        key.AddComponent<Puffermation>();
        key.AddComponent<KeyProj>();
        return key;
    }

    /// <summary>
    /// The old key is inactive during the lookup, so the key returned is expected to be a newer
    /// one; reactivating it does not rerun Awake, as its scripts were already awoken.
    /// </summary>
    static KeyProj NextKey(KeyProj old)
    {
        old.gameObject.SetActive(false);
        var key = Extras.GetInstance<KeyProj>();
        old.gameObject.SetActive(true);
        return key;
    }

    /// <summary>
    /// Destroy takes effect only when a frame ends, so one frame is stepped before checking; the
    /// destroyed boss still keeps its name for the done-list check.
    /// </summary>
    static void Beaten(Coinman man, GameObject boss, GameObject reward)
    {
        Host.Step();
        Assert.True(boss == null);
        Assert.True(reward.activeSelf);
        Assert.Contains(SaveFile.currentFile.done, d => d.StartsWith(boss.name));
        Assert.Equal("none", Extras.Sounds().CurrentTrack);
        Assert.Equal(man.PosX, Camera.main.transform.position.x);
    }

    [Fact]
    public void BigDudePacesHopsAndFallsAfterTwentyStomps()
    {
        GameObject boss = null, reward = null;
        // Stomps every 0.15 seconds until the boss is destroyed, capped at 50 so a boss that never
        // falls ends the loop and fails the count.
        int StompsToBeat()
        {
            int stomps = 0;
            for (; boss && stomps < 50; stomps++)
            {
                Play.Stomp(Extras.Man(), boss);
                Play.Seconds(0.15f);
            }
            return stomps;
        }
        var man = Play.Scene(() =>
        {
            boss = World.Thing("BigDude", 0, 3);
            var dude = boss.AddComponent<BigDude>();
            dude.minX = -1;
            dude.maxX = 1;
            reward = Reward(boss);
        });
        var dude = boss.GetComponent<BigDude>();
        Assert.False(reward.activeSelf);
        Play.Seconds(0.6f);
        Assert.False(dude.r);
        Assert.Equal(10, dude.VelY);
        Play.Seconds(1.1f);
        Assert.True(dude.r);
        Play.Stomp(man, boss);
        Play.Seconds(0.15f);
        Assert.Equal(2.5f, dude.speed);
        // One stomp has already landed, so 19 more make the twenty of the test's name; with
        // WLAMODE set, a fresh boss takes 40.
        Assert.Equal(19, StompsToBeat());
        Assert.True(man.doubleJump);
        Beaten(man, boss, reward);

        Play.Scene(() =>
        {
            Extras.WLAMODE = true;
            boss = World.Thing("BigDude", 0, 3);
            boss.AddComponent<BigDude>();
        });
        Assert.Equal(40, StompsToBeat());
    }

    [Fact]
    public void BigLockFiresKeysAndTakesThreeKeyedHits()
    {
        GameObject boss = null, wall = null, reward = null;
        var man = Play.Scene(() =>
        {
            boss = World.Thing("BigLock", 10, 0);
            boss.AddComponent<BigLock>().keyProj = KeyPrefab();
            World.Sensor(boss, 0);
            wall = World.Thing("Wall", 12, 0);
            reward = Reward(boss);
        });
        // Stomping before the arena area is set kills the player, who equals null once the frame
        // ends.
        Play.Stomp(man, boss, 0);
        Host.Step();
        Assert.True(man == null);

        man = Extras.Man();
        Assert.Equal("none", Extras.Sounds().CurrentTrack);
        var sensor = GroundCheck.GetGroundCheck(boss, 0).gameObject;
        // With the area set, two frames start the fight: the boss moves right of 10, the camera
        // goes to x 16 and the small-boss track plays.
        SaveFile.currentFile.area = "biglock_arena";
        Host.Step(2);
        Assert.True(boss.transform.position.x > 10);
        Assert.Equal(16, Camera.main.transform.position.x);
        Assert.Equal("!smallboss", Extras.Sounds().CurrentTrack);
        // No bossKey: a stomp only bounces the player.
        Play.Stomp(man, boss, 1);
        Assert.Equal(man.jumpSpeed, man.VelY);
        Host.Step();
        Assert.True(man);

        // The check comes before each touch, so the first two wall touches fire nothing and the
        // third brings out the first key, a bad one.
        for (int i = 0; i < 3; i++)
        {
            Assert.Null(Extras.GetInstance<KeyProj>());
            Touch(sensor, wall);
        }
        var bad = Extras.GetInstance<KeyProj>();
        Assert.True(bad.bad);
        Play.Seconds(1.5f);
        for (int i = 0; i < 3; i++)
            Touch(sensor, wall);
        var good = NextKey(bad);
        Assert.False(good.bad);
        Touch(man.gameObject, good.gameObject);
        Assert.Equal(1, SaveFile.currentFile.NumberInInventory("bossKey"));

        // Each hit first sets one bossKey, which the stomp spends, as the assert after it checks;
        // three hits beat BigLock.
        for (int hit = 0; hit < 3; hit++)
        {
            Assert.True(boss);
            SaveFile.currentFile.InventorySet("bossKey", 1);
            Play.Stomp(man, boss, 0);
            Assert.False(SaveFile.currentFile.InventoryHas("bossKey"));
            Play.Seconds(0.5f);
        }
        Beaten(man, boss, reward);
        // The bad key kept from earlier still kills the player after the fight.
        Touch(man.gameObject, bad.gameObject);
        Host.Step();
        Assert.True(man == null);
    }

    [Fact]
    public void GreenLockWakesAfterRedtangleSpeechAndFiresPairsOfKeys()
    {
        GameObject boss = null, wall = null, reward = null, red = null;
        var man = Play.Scene(() =>
        {
            boss = World.Thing("GreenLock", 10, 0);
            var green = boss.AddComponent<GreenLock>();
            green.keyProj = KeyPrefab();
            green.centerpos = new Vector2(10, 0);
            World.Sensor(boss, 0);
            wall = World.Thing("Wall", 12, 0);
            reward = Reward(boss);
            red = World.Thing("Redtangle2", 5, 0);
            var talker = red.AddComponent<Redtangle2>();
            talker.greenLock = boss;
            talker.lockpos = new Vector2(8, 1);
        });
        var sprite = boss.GetComponent<SpriteRenderer>();
        // Trigger starts the speech; across nine Space taps a line is shown each time and the lock
        // stays hidden, then the lock appears and the talker is destroyed.
        red.SendMessage("Trigger");
        for (int line = 0; line < 9; line++)
        {
            Assert.False(sprite.enabled);
            Assert.NotEqual("", Dialogue.talky.box.text);
            Play.Tap(KeyCode.Space);
        }
        Assert.True(sprite.enabled);
        Assert.True(red == null);
        Assert.Equal("!greenlock", Extras.Sounds().CurrentTrack);
        Assert.Equal(8, Camera.main.transform.position.x);
        Host.Step(2);
        Assert.True(boss.transform.position.x > 10);

        var sensor = GroundCheck.GetGroundCheck(boss, 0).gameObject;
        for (int i = 0; i < 3; i++)
            Touch(sensor, wall);
        // Keys come in pairs here, one bad and one good, and the player picks up whichever is
        // good.
        var first = Extras.GetInstance<KeyProj>();
        Play.Seconds(0.6f);
        var second = NextKey(first);
        Assert.NotEqual(first.bad, second.bad);
        Touch(man.gameObject, (first.bad ? second : first).gameObject);
        Assert.Equal(1, SaveFile.currentFile.NumberInInventory("bossKey"));

        for (int hit = 0; hit < 5; hit++)
        {
            Assert.True(boss);
            SaveFile.currentFile.InventorySet("bossKey", 1);
            Play.Stomp(man, boss, 0);
            Play.Seconds(0.5f);
        }
        Beaten(man, boss, reward);
    }

    [Fact]
    public void EvilPancakeKillsUprightAndIsHurtFlipped()
    {
        GameObject boss = null, reward = null;
        var man = Play.Scene(() =>
        {
            boss = World.Thing("EvilPancake", 0, 0);
            boss.AddComponent<EvilPancake>();
            World.Sensor(boss, -1);
            reward = Reward(boss);
        });
        Play.Stomp(man, boss);
        Host.Step();
        Assert.True(man == null);

        man = Extras.Man();
        SaveFile.currentFile.area = "evilpancake_arena";
        Host.Step();
        Assert.Equal(-44, Camera.main.transform.position.x);
        // Only a flipped pancake is hurt, so each of the seven hits sends Flipped before the
        // stomp.
        for (int hit = 0; hit < 7; hit++)
        {
            Assert.True(boss);
            boss.SendMessage("Flipped");
            Play.Stomp(man, boss);
            Play.Seconds(1);
        }
        Beaten(man, boss, reward);
    }

    [Fact]
    public void FlipperGuyFlipsAfterItsStompsAndIsHurtFlipped()
    {
        GameObject boss = null, reward = null;
        var man = Play.Scene(() =>
        {
            boss = World.Thing("FlipperGuy", 0, 0);
            boss.AddComponent<FlipperGuy>();
            reward = Reward(boss);
        });
        var anim = boss.GetComponent<Puffermation>();
        SaveFile.currentFile.area = "flipperguy_arena";
        Host.Step();
        Assert.Equal(-48.53f, Camera.main.transform.position.x);
        for (int hit = 0; hit < 5; hit++)
        {
            // Hit n (from 0) takes 3 + n walking stomps before the boss shows flipped, then one
            // more; the five hits need 3+4+5+6+7 = 25 walking stomps and 5 hurting ones.
            for (int i = 0; i < 3 + hit; i++)
            {
                Assert.Equal("walk", anim.Current);
                Play.Stomp(man, boss);
            }
            Assert.Equal("flipped", anim.Current);
            Play.Stomp(man, boss);
            Play.Seconds(0.25f);
        }
        Beaten(man, boss, reward);
    }

    [Fact]
    public void GreatBushianSweepsSpikesAndIsHurtOnlyWhileSwitching()
    {
        GameObject boss = null, reward = null;
        Super orange = null, door = null;
        var man = Play.Scene(() =>
        {
            // The spike prefab's collider starts off; the first spike found under the boss after
            // 1.55 seconds has it on and kills on touch.
            var spike = Host.Prefab("Spike");
            spike.AddComponent<SpriteRenderer>();
            spike.AddComponent<Collider2D>().enabled = false;
            spike.AddComponent<Puffermation>();
            spike.AddComponent<RedSpikes>();
            orange = World.Thing("Orange", 9, 1).AddComponent<Super>();
            door = World.Thing("Door", 12, 0).AddComponent<TriggerAppear>();
            boss = World.Thing("GreatBushian", 9, 0);
            var bush = boss.AddComponent<GreatBushian>();
            bush.spikeprefab = spike;
            bush.orangespikes = orange;
            bush.trigger = door.gameObject;
            bush.rightpos = 9;
            bush.camlock = new Vector2(4, 2);
            reward = Reward(boss);
        });
        Play.Stomp(man, boss);
        Host.Step();
        Assert.True(man == null);

        man = Extras.Man();
        SaveFile.currentFile.area = "greatbushian_arena";
        Play.Seconds(1.55f);
        Assert.Equal(4, Camera.main.transform.position.x);
        var first = boss.GetComponentInChildren<RedSpikes>();
        Assert.Equal(-0.5f, first.PosX);
        Assert.True(first.Collidy.enabled);
        Touch(man.gameObject, first.gameObject);
        Host.Step();
        Assert.True(man == null);

        man = Extras.Man();
        SaveFile.currentFile.area = "greatbushian_arena";
        var body = boss.GetComponent<Collider2D>();
        for (int hit = 0; hit < 7; hit++)
        {
            // The stomp window: the orange spikes are off, the body is not.
            for (int f = 0; f < 900 && (orange.Collidy.enabled || !body.enabled); f++)
                Host.Step();
            Assert.True(boss);
            Play.Stomp(man, boss);
        }
        Beaten(man, boss, reward);
        Assert.True(door.Collidy.enabled);

        Play.Reload();
        // Find sees only active objects, so this passes whether the reloaded scene lacks Orange or
        // holds it inactive.
        Assert.Null(GameObject.Find("Orange"));
    }
}
