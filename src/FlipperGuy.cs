/*
 * A boss that walks between minx and maxx and is beaten by stomping it jumpsNeeded times to flip
 * it, then once more while it is flipped. Stomps while upright reverse it and speed it up, and the
 * last one calls Flip, which makes it slide at speed 15 until it reaches a bound and is frozen
 * there. Hurt then pauses it and plays the hurt animation. Afterwards it either calls Die or
 * resets the boss upright with one more stomp needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 0: normal
 * 1: flipped
 * 2: hurting
 */
public class FlipperGuy : Super
{
    private bool r;
    private int health = 5;
    private bool dying;
    private float speed = 3f;
    public float maxx;
    public float minx;

    private Vector3 freezePos = new Vector3(0f, 0f, 0f);
    private bool frozen;
    private int bossState;
    private int jumpsLeft = 3;
    private int jumpsNeeded = 3;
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

        // With the default value, health 5 becomes 10 in this mode.
        if (Extras.WLAMODE)
            health *= 2;
    }

    private void StartFight()
    {
        if (!started)
        {
            frozen = false;
            started = true;
            Camera.main.GetComponent<Cam>().LockPos(new Vector2(-48.53f, -135.5f));
            Extras.Sounds().SetBackgroundTrack("!smallboss");
            puffermation.Current = "walk";
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // While upright the body cannot move vertically; this also lifts any FreezeAll left over
        // from the flipped state.
        if (bossState == 0)
            Rigidy.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        if (PosX < minx)
        {
            if (bossState == 0)
                r = true;
            else
                Rigidy.constraints = RigidbodyConstraints2D.FreezeAll;

            PosX = minx;
        }

        if (PosX > maxx)
        {
            if (bossState == 0)
                r = false;
            else
                Rigidy.constraints = RigidbodyConstraints2D.FreezeAll;

            PosX = maxx;
        }

        if (!started && Extras.Data().area == "flipperguy_arena")
        {
            StartFight();
        }

        if (frozen)
        {
            // Freezing pins the whole position to where the hit landed.
            transform.position = freezePos;
        }

        if (dying)
        {
            VelX = 0;
            VelY = 0;
        }
    }

    private void FixedUpdate()
    {
        // State 2 and freezing stop horizontal driving; state 1 keeps moving at the flip speed.
        if (started)
            if (!dying && !frozen && bossState < 2)
            {

                if (r)
                    VelX = speed;
                else
                    VelX = -speed;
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
            yield return StartCoroutine(puffermation.RunOnce("hurt"));
            yield return new WaitForSeconds(0.25f);
            if (health <= 0)
            {
                Die(Extras.Man());
            }
            else
            {
                frozen = false;
                // Rounds need 3, then 4, then 5 stomps before the flip.
                jumpsNeeded += 1;
                jumpsLeft = jumpsNeeded;
                bossState = 0;
                puffermation.Current = "walk";
                // Speed returns to the base of 3, dropping the flip and stomp bonuses.
                speed = 3;
            }
        }
    }

    private void Flip()
    {
        bossState = 1;
        speed = 15;
        puffermation.Current = "flipped";
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            Coinman man = Extras.Man();
            if (Extras.Top(man.gameObject, gameObject))
            {
                Extras.Sounds().SoundEffect("bounce");
                man.normJump = false;
                man.Jump(0);
                man.doubleJump = true;
                // The bounce still happens during the hurt pause, but nothing else does.
                if (bossState == 2)
                    return;
                if (bossState == 0)
                {
                    // In the first round speed goes 3, 4.5, 6, and the third stomp flips the boss
                    // to speed 15 instead.
                    jumpsLeft--;
                    r = !r;
                    if (jumpsLeft < 1)
                        Flip();
                    else
                        speed += 1.5f;
                }
                else if (bossState == 1)
                    StartCoroutine(Hurt());
            }
            else if (bossState < 2 && !collision.collider.GetComponent<Coinman>().invincible && !dying)
            {
                collision.collider.GetComponent<Coinman>().Die();
            }
        }
    }
}
