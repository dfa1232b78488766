/*
 * Tests enemy behaviour in a scene built by Play.Scene. Each test creates mobs, walls, zones and
 * ground inside the build callback, then drives contacts by hand with Host.Touch and Host.Untouch.
 * It advances frames with Host.Step or Play.Seconds and then checks velocities, destruction and
 * whether Extras.Man() still returns the same Coinman, which shows whether the player died. The
 * captured GameObject locals are assigned by that callback during the scene load, so they are only
 * usable once Play.Scene returns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Adds T to a thing at (x, 0) and one World.Sensor per entry in sides.
    /// GroundCheck.GetGroundCheck later finds each sensor by that same side number. A call with no
    /// sides, as for the Spiketrotter, adds no sensor.
    /// </summary>
    static GameObject Mob<T>(string name, float x, params int[] sides) where T : Component
    {
        var go = World.Thing(name, x, 0);
        go.AddComponent<T>();
        foreach (var side in sides)
            World.Sensor(go, side);
        return go;
    }

    [Fact]
    public void WalkersTurnAtWallsAndLimitsAndStompsKillOnlyBoxlings()
    {
        GameObject box = null, trotter = null, wall = null, glass = null, zone = null;
        var man = Play.Scene(() =>
        {
            box = Mob<Boxling>("Boxling", 5, 0);
            // The "maxX" limit of 6 sits just right of the start at 5, so a walker at speed 10
            // turns back within 0.2 seconds. Play.Seconds turns that into (int)(0.2f * 60) + 1 =
            // 13 frames.
            box.GetComponent<Boxling>().Set("maxX", 6f);
            trotter = Mob<Spiketrotter>("Spiketrotter", 20);
            wall = World.Thing("Wall", 9, 0);
            // Glass shares the wall's position but is put on layer 8. The sensor touching it, or
            // touching the zone, leaves VelX at -10, while touching the wall turns it to 10.
            glass = World.Thing("Glass", 9, 0);
            glass.layer = 8;
            zone = World.Zone("Zone", 9, 0);
        });
        var boxling = box.GetComponent<Boxling>();
        var sensor = GroundCheck.GetGroundCheck(box, 0).gameObject;
        Assert.Equal(10, boxling.VelX);
        Play.Seconds(0.2f);
        Assert.Equal(-10, boxling.VelX);
        Host.Touch(sensor, glass);
        Host.Touch(sensor, zone);
        Host.Step();
        Assert.Equal(-10, boxling.VelX);
        Host.Touch(sensor, wall);
        Host.Step();
        Assert.Equal(10, boxling.VelX);

        // The stomp bounces the player at full jumpSpeed, and 0.6 seconds (37 frames) later the
        // Boxling is destroyed. A destroyed Unity object compares equal to null, which the check
        // relies on.
        Play.Stomp(man, box);
        Assert.Equal(man.jumpSpeed, man.VelY);
        Play.Seconds(0.6f);
        Assert.True(box == null);
        Assert.True(Extras.Man() == man);
        // Stomping the Spiketrotter kills the player instead, so Extras.Man() then returns a
        // different Coinman.
        Play.Stomp(man, trotter);
        Host.Step();
        Assert.True(Extras.Man() != man);
    }

    [Fact]
    public void PigsHopRunTurnAtWallsAndTakeTwoStomps()
    {
        GameObject hop = null, run = null, ground = null;
        var man = Play.Scene(() =>
        {
            // The hopper gets sensors on sides 1 and 0, the Piggyblock only on -1. Side 1 touching
            // the ground makes the hopper hop at VelY 5, and the other listed side turns each pig.
            hop = Mob<Bouncypig>("Bouncypig", 5, 1, 0);
            run = Mob<Piggyblock>("Piggyblock", 10, -1);
            ground = World.Thing("Ground", 0, -5);
        });
        Host.Touch(GroundCheck.GetGroundCheck(hop, 1).gameObject, ground);
        Host.Step();
        Assert.Equal(5, hop.GetComponent<Bouncypig>().VelY);
        foreach (var (pig, side) in new[] { (hop, 0), (run, -1) })
        {
            // Both pigs are read through GetComponent<Super>, which also finds components of
            // derived types.
            var body = pig.GetComponent<Super>();
            var sensor = GroundCheck.GetGroundCheck(pig, side).gameObject;
            Assert.Equal(10, body.VelX);
            // Touching and then leaving the ground on the turning side reverses VelX from 10 to
            // -10.
            Host.Touch(sensor, ground);
            Host.Step();
            Host.Untouch(sensor, ground);
            Assert.Equal(-10, body.VelX);
            // The first stomp does not destroy the pig. It sets VelX to 15, with VelY 10 for the
            // hopper and 0 for the Piggyblock.
            Play.Stomp(man, pig);
            Host.Step();
            Assert.Equal((15f, pig == hop ? 10f : 0f), (body.VelX, body.VelY));
            Host.Untouch(man.gameObject, pig);
            // The second stomp, a fresh contact, destroys the pig within 0.6 seconds.
            Play.Stomp(man, pig);
            Play.Seconds(0.6f);
            Assert.True(pig == null);
        }
    }

    [Fact]
    public void StampedeOfThirteenPigsFreesTheCameraAndShowsWhatWasHiddenForGood()
    {
        GameObject hidden = null, zone = null;
        var man = Play.Scene(() =>
        {
            hidden = World.Thing("Hidden", 40, 0);
            hidden.AddComponent<TriggerAppear>();
            // The Pig prefab carries its own sensors on sides 1 and 0. The spawner makes its
            // copies, holds the camera at lockPos while they run and reveals appearOnDefeat at the
            // end.
            var pig = Host.Prefab("Pig");
            pig.AddComponent<SpriteRenderer>();
            pig.AddComponent<Collider2D>();
            pig.AddComponent<Rigidbody2D>();
            pig.AddComponent<Puffermation>();
            pig.AddComponent<BouncypigChild>();
            World.Sensor(pig, 1);
            World.Sensor(pig, 0);
            var spawner = new GameObject("Spawner").AddComponent<BouncypigSpawner>();
            spawner.pig = pig;
            spawner.lockPos = new Vector2(50, 50);
            spawner.appearOnDefeat = new[] { hidden };
            zone = World.Zone("Zone", 0, 0);
            // The zone's Trigger points at the spawner, and the spawner starts once the player
            // touches the zone.
            zone.AddComponent<Trigger>().toTrigger = spawner.gameObject;
        });
        var cam = Camera.main.transform;
        Assert.False(hidden.GetComponent<Collider2D>().enabled);
        Host.Touch(man.gameObject, zone);
        // Each of the thirteen rounds checks that the camera holds at x 50, stomps the single live
        // pig twice and waits. After the first kill no other pig exists, so the next one appears
        // during the following 2.9 seconds (175 frames).
        for (int i = 0; i < 13; i++)
        {
            Host.Step();
            Assert.Equal(50, cam.position.x);
            var pig = Extras.GetInstance<BouncypigChild>().gameObject;
            Play.Stomp(man, pig);
            Host.Untouch(man.gameObject, pig);
            Play.Stomp(man, pig);
            Play.Seconds(0.6f);
            if (i == 0)
                Assert.Null(Extras.GetInstance<BouncypigChild>());
            Play.Seconds(2.9f);
        }
        // After the thirteenth pig the camera follows the player's x again, the track is "farm"
        // and Hidden's collider is on.
        Assert.Equal(man.PosX, cam.position.x);
        Assert.Equal("farm", Extras.Sounds().CurrentTrack);
        Assert.Null(Extras.GetInstance<BouncypigChild>());
        Assert.True(hidden.GetComponent<Collider2D>().enabled);

        // Loading the scene directly keeps the save, so Hidden stays shown and no spawner is built
        // again.
        SceneManager.LoadScene("Test");
        Host.Step();
        Assert.True(hidden.GetComponent<Collider2D>().enabled);
        Assert.Null(Extras.GetInstance<BouncypigSpawner>());
    }

    [Fact]
    public void FallingPigPressesTheButtonAndCrushesThePlayer()
    {
        GameObject pig = null, zone = null, door = null, button = null, ground = null;
        var man = Play.Scene(() =>
        {
            pig = World.Thing("Pig", 0, 10);
            pig.AddComponent<FallingPurplePig>();
            zone = World.Zone("Zone", 0, 0);
            zone.AddComponent<Trigger>().toTrigger = pig;
            door = World.Thing("Door", 5, 0);
            door.AddComponent<TriggerAppear>();
            button = World.Zone("Button", 0, 5);
            button.AddComponent<RedButton>().toTrigger = door;
            ground = World.Thing("Ground", 0, -5);
        });
        // The ground touching the zone leaves the pig at height 10. Only the player's touch drops
        // it and sets freezeX.
        Host.Touch(ground, zone);
        Host.Step();
        Assert.Equal(10, pig.transform.position.y);
        Host.Touch(man.gameObject, zone);
        Host.Step();
        Assert.True(man.freezeX);
        Assert.True(pig.transform.position.y < 10);
        // The pig landing on the button enables the door's collider, and its landing on the ground
        // leaves the player alive. Only the pig touching the player kills.
        Host.Touch(pig, button);
        Host.Touch(pig, ground);
        Play.Seconds(0.6f);
        Assert.True(door.GetComponent<Collider2D>().enabled);
        Assert.True(Extras.Man() == man);
        Host.Touch(pig, man.gameObject);
        Play.Seconds(0.6f);
        Assert.True(Extras.Man() != man);
    }

    [Fact]
    public void SpringBouncesFallersUntilFlippedIntoGround()
    {
        GameObject spring = null, foot = null, enemy = null;
        var man = Play.Scene(() =>
        {
            spring = World.Thing("Spring", 0, -1);
            spring.AddComponent<Spring>();
            foot = World.Thing("SpringGround", 0, -1, spring.transform);
            foot.layer = 7;
            foot.AddComponent<SpringGroundCol>();
            enemy = Mob<Boxling>("Boxling", 3, 0);
            enemy.tag = "Enemy";
        });
        var boxling = enemy.GetComponent<Boxling>();
        var sensor = GroundCheck.GetGroundCheck(enemy, 0).gameObject;
        // Moving up at VelY 1, the spring changes nothing. Falling at -1, it sets VelY to 750 and
        // grants doubleJump.
        man.VelY = 1;
        Host.Touch(man.gameObject, spring);
        Assert.Equal(1, man.VelY);
        Host.Untouch(man.gameObject, spring);
        man.VelY = -1;
        Host.Touch(man.gameObject, spring);
        Assert.Equal(750, man.VelY);
        Assert.True(man.doubleJump);
        // An object tagged "Enemy" bounces at 637.5, which is 0.85 of the player's 750.
        Host.Touch(enemy, spring);
        Assert.Equal(637.5f, boxling.VelY);
        // The side-0 sensor touching the spring's SpringGroundCol foot sets boxling.r.
        Host.Touch(sensor, foot);
        Assert.True(boxling.r);
        Host.Untouch(sensor, foot);

        // Once the FlipperTool touches the foot, a falling player keeps VelY -1 on the spring and
        // the foot no longer sets r.
        man.equippedTool = "flipper";
        Play.Tap(KeyCode.X);
        Host.Touch(Extras.GetInstance<FlipperTool>().gameObject, foot);
        Host.Step();
        man.VelY = -1;
        Host.Touch(man.gameObject, spring);
        Assert.Equal(-1, man.VelY);
        Host.Touch(sensor, foot);
        Assert.False(boxling.r);
    }

    [Fact]
    public void FlipperFlipsWhatItTouchesWhileHoldingThePlayer()
    {
        GameObject trotter = null;
        // With r false, the tool stands at x -1.45, on the side of the trotter at -2, and freezeX
        // holds the player.
        var man = Play.Scene(() => trotter = Mob<Spiketrotter>("Spiketrotter", -2));
        var walker = trotter.GetComponent<Spiketrotter>();
        var tool = Extras.GetInstance<FlipperTool>();
        man.equippedTool = "flipper";
        man.r = false;
        Play.Tap(KeyCode.X);
        Assert.Equal(-1.45f, tool.PosX);
        Assert.True(man.freezeX);
        // The tool's hit stops the trotter and turns it to rotation 180. After 0.2 seconds the
        // player is free again and the tool's collider is off.
        Host.Touch(tool.gameObject, trotter);
        Host.Step();
        Assert.Equal((0f, 180f), (walker.VelX, walker.Rotation));
        Play.Seconds(0.2f);
        Assert.False(man.freezeX);
        Assert.False(tool.Collidy.enabled);

        // Once flipped, the trotter dies to a stomp that leaves the same player alive.
        Play.Stomp(man, trotter);
        Play.Seconds(0.6f);
        Assert.True(trotter == null);
        Assert.True(Extras.Man() == man);
    }
}
