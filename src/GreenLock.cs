/*
 * Runs a boss that stays hidden and pinned at its start position until Trigger. After that it
 * slides and accelerates sideways, pausing and turning toward centerpos each time Bump reports a
 * Default-layer wall. Every third bump fires two key projectiles, and a key that is not bad gives
 * the player a bossKey. Touching the boss with a bossKey spends it and runs Hurt, which freezes
 * the boss, costs health and speeds it up; without a key, a side hit kills the player. The
 * hurting, frozen and bumps fields coordinate these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreenLock : Super
{

    private bool dying;

    /// <summary>
    /// A volley fires when the count reaches 3 and the count then resets to 0. After a hit it is
    /// set to -1 so the BumpedWall call there brings it back to 0.
    /// </summary>
    private int bumps;

    public GameObject keyProj;

    private float interval = 0.6f;

    private bool frozen;

    private int health = 5;

    private bool started;

    public Vector2 centerpos;

    private float keySpeed = 8;

    private bool r = true;

    [SerializeField] private float speed = 10f;

    private float accelSpeed = 0.4f;

    /// <summary>
    /// Without a held key, this alternates per volley: the first volley holds exactly one good key,
    /// the next holds none. While the player holds a key, both keys are bad.
    /// </summary>
    private bool bad = true;

    private bool hurting;

    private Vector3 freezePos = new(0, 0, 0);

    private void Start()
    {
        Rendy.enabled = false;

        if (ActionDone)
        {
            Drop();
            Destroy(gameObject);
        }

        // While frozen, Update pins the boss to freezePos each frame and FixedUpdate zeroes its
        // velocity.
        freezePos = transform.position;
        frozen = true;

        if (Extras.WLAMODE)
        {
            health = 7;
        }
    }

    public void Trigger()
    {
        frozen = false;
        started = true;
        Rendy.enabled = true;
        Extras.Sounds().SetBackgroundTrack("!greenlock");
    }

    // Update is called once per frame
    void Update()
    {
        if (frozen)
        {
            transform.position = freezePos;
        }
    }

    private void FixedUpdate()
    {
        if (dying || frozen)
        {
            VelX = 0;
            VelY = 0;
            return;
        }
        else if (started)
        {
            // Speed grows in size by accelSpeed on each physics step while keeping its sign; at 0
            // it stays still, which BumpedWall uses for its pause. From 1 with 0.4 it goes 1.4,
            // 1.8, 2.2.
            if (speed > 0)
            {
                speed += accelSpeed;
            }
            else if (speed < 0)
            {
                speed -= accelSpeed;
            }

            VelX = speed;
        }
        
    }

    public void Die(Coinman man)
    {
        ActionDone = true;
        dying = true;
        man.normJump = false;
        Drop();
        Extras.Sounds().SetBackgroundTrack("none");
        Camera.main.GetComponent<Cam>().Unlock();
        Destroy(gameObject);
    }

    private IEnumerator KeyAttack()
    {
        var go = Instantiate(keyProj);
        var proj = go.GetComponent<KeyProj>();
        // Keys fly opposite to the boss's current heading.
        proj.r = !r;
        proj.speed = keySpeed;

        if (SaveFile.currentFile.InventoryHas("bossKey"))
        {
            bad = true;
        }
        else
        {
            bad = !bad;
        }
        if (bad)
        {
            proj.bad = true;
        }
        else
        {
            proj.bad = (Random.value > 0.5f);
        }
        go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);

        // The second key follows 0.6 seconds later; the final 0.7 second wait delays the turn in
        // BumpedWall.
        yield return new WaitForSeconds(0.6f);

        var go2 = Instantiate(keyProj);
        var proj2 = go2.GetComponent<KeyProj>();
        proj2.r = !r;
        proj2.speed = keySpeed;
        if (bad)
        {
            proj2.bad = true;
        }
        else
        {
            proj2.bad = !proj.bad;
        }

        go2.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);

        yield return new WaitForSeconds(0.7f);
    }

    private IEnumerator BumpedWall()
    {
        print("bump");
        bumps ++;
        if (bumps == 3)
        {
            // The boss waits for the whole volley, about 1.3 seconds, before turning.
            yield return StartCoroutine(KeyAttack());
            bumps = 0;
        }

        print(transform.position.x);
        print(centerpos.x);

        // Turns toward the centre: at or left of centerpos means heading right.
        r = (transform.position.x <= centerpos.x);
        // It holds still for interval, then restarts at a speed of 1 in the new direction and
        // accelerates again.
        speed = 0;

        yield return new WaitForSeconds(interval);
        if (r)
        {
            speed = 1;
        }
        else
        {
            speed = -1;
        }
    }

    public void Bump(GameObject bumper)
    {
        // Bumps during a hit are ignored; Hurt starts its own BumpedWall afterwards.
        if (hurting)
        {
            return;
        }

        if (LayerMask.LayerToName(bumper.layer) == "Default")
        {
            StartCoroutine(BumpedWall());
        }
    }

    private IEnumerator Hurt()
    {
        if (!hurting)
        {
            hurting = true;
            freezePos = transform.position;
            frozen = true;
            health--;

            puffermation.Current = "none";
            Extras.Sounds().SoundEffect("unlock1");
            yield return StartCoroutine(puffermation.RunOnce("hurt"));

            Extras.Sounds().SoundEffect("unlock2");
            yield return new WaitForSeconds(0.25f);

            puffermation.Current = "blink";

            yield return new WaitForSeconds(0.25f);

            if (health <= 0)
            {
                Die(Extras.Man());
            }
            else
            {
                frozen = false;

                // Each hit adds 0.1 to acceleration and 1.05 to key speed and cuts 0.065 from the
                // pause, so the pause drops from 0.6 to 0.34 after four hits.
                accelSpeed += 0.1f;
                keySpeed += 1.05f;
                interval -= 0.065f;

                bumps = -1;
                StartCoroutine(BumpedWall());
            }

            hurting = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            Coinman man = Extras.Man();
            // A stomp bounces the player but does no damage by itself.
            if (Extras.Top(man.gameObject, gameObject))
            {
                Extras.Sounds().SoundEffect("bounce");
                man.normJump = false;
                man.Jump(0);
                man.doubleJump = true;
            }

            if (hurting)
            {
                return;
            }

            if (!collision.collider.GetComponent<Coinman>().invincible && !dying)
            {
                // With a key, contact from any direction spends the key and hurts the boss.
                // StopAllCoroutines first cancels any pending BumpedWall or KeyAttack. Without a
                // key, only contact from the side kills the player.
                if (SaveFile.currentFile.InventoryHas("bossKey"))
                {
                    SaveFile.currentFile.InventoryRemove("bossKey", 1);
                    StopAllCoroutines();
                    StartCoroutine(Hurt());
                }
                else if (!Extras.Top(man.gameObject, gameObject))
                {
                    collision.collider.GetComponent<Coinman>().Die();

                }

            }
        }
    }
}
