/*
 * A boss that walks and hops between minx and maxx and can only be hurt while flipped. bossState 0
 * is upright and deadly to touch, 1 is flipped (drawn rotated 180) and can be stomped, and 2 is
 * the hurt pause; Flipped toggles between 0 and 1. Update handles bounds, the arena start and
 * automatic jumps, and FixedUpdate sets the walking velocity. Hurt lowers health and raises speed
 * and jump height until Die runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvilPancake : Super
{
    private bool r;
    private int health = 7;
    private bool dying;
    private float speed = 2f;
    private float jumpHeight = 5f;
    public float maxx;
    public float minx;
    public float miny;

    private Vector3 freezePos = new Vector3(0f, 0f, 0f);
    private bool frozen;
    /*
     * 0: invincible
     * 1: flipped
     * 2: hurting
     */
    private int bossState;
    private bool started;


    // Start is called before the first frame update
    private void Start()
    {
        if (ActionDone)
        {
            Drop();
            Destroy(gameObject);
        }

        freezePos = transform.position;

        // With the default value, health 7 becomes 14 in this mode.
        if (Extras.WLAMODE)
            health *= 2;
    }

    private void StartFight()
    {
        if (!started)
        {
            // frozen is already false here; started is what gates both jumping and walking.
            frozen = false;
            started = true;
            Camera.main.GetComponent<Cam>().LockPos(new Vector2(-44f, -105.5f));
            Extras.Sounds().SetBackgroundTrack("!smallboss");
            puffermation.Current = "walk";
        }
    }

    // Update is called once per frame
    private void Update()
    {
        
        if (bossState == 0)
            Rigidy.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (PosX < minx)
        {
            // Only an upright boss turns at a bound; in other states it is just clamped.
            if (bossState == 0)
                r = true;

            PosX = minx;
        }

        if (PosX > maxx)
        {
            if (bossState == 0)
                r = false;

            PosX = maxx;
        }

        if (Extras.Data().area == "evilpancake_arena" && !started)
        {
            StartFight();
        }

        if (frozen)
        {
            // Freezing holds only x here, so the boss can still fall or jump while hurt.
            PosX = freezePos.x;
        }

        if (dying)
        {
            VelX = 0;
            VelY = 0;
        }


        // miny is a floor the boss is never allowed below.
        if (PosY < miny)
            PosY = miny;

        if (bossState == 1)
            Rotation = 180;
        else
            Rotation = 0;

        // Whenever it is grounded after the fight starts it jumps at once, so it hops continually;
        // the VelY check keeps a faster upward speed from being lowered.
        if (started && GroundCheck.GetGroundCheck(gameObject, -1).Grounded && VelY < jumpHeight)
        {
            VelY = jumpHeight;
        }
    }

    private void FixedUpdate()
    {
        if (started)
        {
            if (!dying && !frozen)
            {
                if (bossState == 0)
                {
                    if (r)
                        VelX = speed;
                    else
                        VelX = -speed;
                }
                else
                {
                    // In the flipped and hurt states the boss stands still horizontally.
                    VelX = 0;
                }
            }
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

    private IEnumerator Hurt()
    {
        if (bossState != 2)
        {
            bossState = 2;
            freezePos = transform.position;
            frozen = true;
            health--;
            puffermation.Current = "none";
            yield return new WaitForSeconds(1f);
            if (health <= 0)
            {
                Die(Extras.Man());
            }
            else
            {
                frozen = false;
                // After one hit jumpHeight is 6.5 and speed is 3; after two hits they are 8 and 4.
                jumpHeight += 1.5f;
                speed += 1f;
                // Returning to 0 makes the boss upright and deadly again, so it must be flipped
                // before the next stomp.
                bossState = 0;
                puffermation.Current = "walk";
            }
        }
    }

    public void Flipped()
    {
        if (bossState == 0)
            bossState = 1;
        else if (bossState == 1)
            bossState = 0;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            Coinman man = Extras.Man();
            // While upright, any contact kills a non-invincible player, even from above.
            if (bossState == 0)
            {
                if (bossState != 2 && !collision.collider.GetComponent<Coinman>().invincible && !dying)
                {
                    collision.collider.GetComponent<Coinman>().Die();
                    return;
                }
            }

            if (bossState == 1)
            {
                // While flipped, a stomp from above bounces the player and starts Hurt, and a side
                // touch still kills.
                if (Extras.Top(man.gameObject, gameObject))
                {
                    Extras.Sounds().SoundEffect("bounce");
                    man.normJump = false;
                    man.Jump(0);
                    man.doubleJump = true;
                    if (bossState == 2)
                        return;
                    if (bossState == 1)
                        StartCoroutine(Hurt());
                }
                else if (bossState != 2 && !collision.collider.GetComponent<Coinman>().invincible && !dying)
                {
                    collision.collider.GetComponent<Coinman>().Die();
                }
            }
        }
    }
}
