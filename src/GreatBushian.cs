/*
 * Runs a boss fight that starts once Extras.Data().area is the arena. StartFight then locks the
 * camera, sets the music and starts MainRoutine, which loops attacks and side switches. A
 * companion Super, orangespikes, is kept on the boss's X every frame and shrinks and grows with
 * it. bossState links the coroutines to OnCollisionEnter2D: a player above the boss counts only
 * while bossState is nonzero, and Hurt deals damage only in state 1. A hit stops every coroutine,
 * and JustHurt later restarts MainRoutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreatBushian : Super
{

    public GameObject spikeprefab;
    public Super orangespikes;

    public GameObject trigger;

    private bool started;

    private bool dying;

    public Vector2 camlock;

    /// <summary>
    /// 0 idle, 1 from the start of SwitchSides until its spikes have vanished and its wait is over,
    /// 2 while JustHurt runs, 3 during Attack.
    /// </summary>
    private int bossState;

    public float leftpos;

    public float rightpos;

    /// <summary>
    /// Pause between MainRoutine steps and the length of the stomp window; each hit lowers it by
    /// 0.05, with a floor of 0.5.
    /// </summary>
    private float interval = 1;

    /// <summary>
    /// Seven hits, or fourteen when Extras.WLAMODE is set; below 4, each Attack adds a return
    /// sweep.
    /// </summary>
    private int health = 7;

    // Update is called once per frame
    void Update()
    {
        
        // Polled every frame; the started flag makes the fight start only once.
        if (!started && Extras.Data().area == "greatbushian_arena")
        {
            StartFight();
        }

        orangespikes.PosX = PosX;
        // The spikes sit 2 units further along Z than the boss.
        orangespikes.PosZ = PosZ + 2;

    }

    private void Start()
    {
        // When the fight was already finished, it drops its items, fires the trigger again and
        // removes both the boss and its spikes.
        if (ActionDone)
        {
            Drop();
            trigger.SendMessage("Trigger");
            Destroy(orangespikes.gameObject);
            Destroy(gameObject);
        }

        if (Extras.WLAMODE)
        {
            health *= 2;
        }

        // Attack compares PosX with leftpos exactly, so the boss is only ever placed on leftpos or
        // rightpos.
        PosX = rightpos;
    }

    private void StartFight()
    {
        if (!started)
        {
            started = true;

            Camera.main.GetComponent<Cam>().LockPos(camlock);

            Extras.Sounds().SetBackgroundTrack("!bushian");

            puffermation.Current = "blink";

            StartCoroutine(MainRoutine());
        }
    }

    public void Die()
    {
        Camera.main.GetComponent<Cam>().Unlock();

        Collidy.enabled = false;

        dying = true;
        PosY -= 1;

        Drop();

        // Setting ActionDone makes Start remove the boss on a later load instead of replaying the
        // fight.
        ActionDone = true;

        trigger.SendMessage("Trigger");

        Extras.Sounds().SetBackgroundTrack("none");
        Destroy(gameObject);
    }

    IEnumerator MainRoutine()
    {
        // Loops until a StopAllCoroutines call in Hurt ends it. Each pass is Attack, then
        // SwitchSides, then a random Attack or SwitchSides, with an interval pause before each of
        // the first three.
        while (true)
        {
            puffermation.Current = "blink";
            yield return new WaitForSeconds(interval);
            yield return StartCoroutine(Attack());
            yield return new WaitForSeconds(interval);
            yield return StartCoroutine(SwitchSides());
            yield return new WaitForSeconds(interval);

            if (Random.Range(0, 2) == 0)
            {
                yield return StartCoroutine(Attack());
            }
            else
            {
                yield return StartCoroutine(SwitchSides());
            }
        }
    }

    private IEnumerator Attack()
    {
        puffermation.Current = "attack";
        bossState = 3;
        yield return new WaitForSeconds(0.5f);

        // On the left side, spikes sweep leftward from rightpos + 0.5 in steps of 1.5, every 0.08
        // seconds, while above leftpos + 1. With leftpos 0 and rightpos 10, that is 10.5, 9, 7.5,
        // 6, 4.5, 3 and 1.5.
        if (PosX == leftpos)
        {
            var i = rightpos + 0.5f;
            while (i > leftpos + 1)
            {
                var junk = Instantiate(spikeprefab);
                junk.transform.parent = gameObject.transform;
                var spikey = junk.GetComponent<RedSpikes>();
                spikey.PosX = i;
                // Spike runs as a coroutine of the boss rather than of the spike object.
                StartCoroutine(spikey.Spike());
                yield return new WaitForSeconds(0.08f);
                i -= 1.5f;
            }

            // At low health a return sweep follows 1.5 seconds later, starting 2.5 in from the
            // boss's side.
            if (health < 4)
            {
                yield return new WaitForSeconds(1.5f);

                i = leftpos + 2.5f;
                while (i < rightpos + 0.5f)
                {
                    var junk = Instantiate(spikeprefab);
                    junk.transform.parent = gameObject.transform;
                    var spikey = junk.GetComponent<RedSpikes>();
                    spikey.PosX = i;
                    StartCoroutine(spikey.Spike());
                    yield return new WaitForSeconds(0.08f);
                    i += 1.5f;
                }
            }
        }
        else
        {
            // Mirror case on the right: the sweep runs rightward from leftpos - 0.5 while below
            // rightpos - 1.
            var i = leftpos - 0.5f;
            while (i < rightpos - 1)
            {
                var junk = Instantiate(spikeprefab);
                junk.transform.parent = gameObject.transform;
                var spikey = junk.GetComponent<RedSpikes>();
                spikey.PosX = i;
                StartCoroutine(spikey.Spike());
                yield return new WaitForSeconds(0.08f);
                i += 1.5f;
            }

            if (health < 4)
            {
                yield return new WaitForSeconds(1.5f);

                i = rightpos - 2.5f;
                while (i > leftpos - 0.5f)
                {
                    var junk = Instantiate(spikeprefab);
                    junk.transform.parent = gameObject.transform;
                    var spikey = junk.GetComponent<RedSpikes>();
                    spikey.PosX = i;
                    StartCoroutine(spikey.Spike());
                    yield return new WaitForSeconds(0.08f);
                    i -= 1.5f;
                }
            }
        }

        yield return new WaitForSeconds(1f);
        puffermation.Current = "blink";
        bossState = 0;
    }

    private IEnumerator SwitchSides()
    {
        puffermation.Current = "blink";
        // The spikes stop colliding first; state 1 then lets a stomp from above count as a hit.
        orangespikes.Collidy.enabled = false;

        bossState = 1;
        orangespikes.ScaleX = 1;
        while (orangespikes.ScaleX > 0)
        {
            // Lerping toward -0.5 rather than 0 makes the scale cross zero so the loop ends. At 60
            // fps the factor is about 0.067, so the first frame takes it from 1 to about 0.9.
            orangespikes.ScaleX = Mathf.Lerp(orangespikes.ScaleX, -0.5f, Time.deltaTime * 4);
            yield return null;
        }
        orangespikes.ScaleX = 0;
        orangespikes.Rendy.enabled = false;

        // State 1 lasts this long after the spikes vanish, and that span is the window for a
        // damaging stomp.
        yield return new WaitForSeconds(interval + 0.3f);
        // The boss is not collidable while it shrinks, moves and regrows.
        Collidy.enabled = false;
        bossState = 0;


        while (ScaleX > 0)
        {
            ScaleX = Mathf.Lerp(ScaleX, -0.5f, Time.deltaTime * 4);
            yield return null;
        }
        ScaleX = 0;
        Rendy.enabled = false;

        // The new side is random and may be the same side.
        if (Random.Range(0, 2) == 0)
        {
            PosX = rightpos;
        }
        else
        {
            PosX = leftpos;
        }
        Rendy.enabled = true;
        orangespikes.Rendy.enabled = true;

        // Grows toward 1.5 so the scale passes 1, then is set to exactly 1; the spikes copy its
        // scale each frame.
        while (ScaleX < 1)
        {
            ScaleX = Mathf.Lerp(ScaleX, 1.5f, Time.deltaTime * 4);
            orangespikes.ScaleX = ScaleX;
            yield return null;
        }
        ScaleX = 1;
        orangespikes.ScaleX = 1;

        orangespikes.Collidy.enabled = true;
        Collidy.enabled = true;
    }

    private IEnumerator JustHurt()
    {
        // Each hit costs one health and shortens interval by 0.05 down to 0.5, for example 1, then
        // 0.95, then 0.9.
        health--;
        if (health <= 0)
        {
            Die();
        }

        interval -= 0.05f;
        if (interval < 0.5f)
        {
            interval = 0.5f;
        }

        puffermation.Current = "none";
        print("ouch");
        // The hurt animation runs to the end before the boss shrinks away.
        yield return puffermation.RunOnce("hurt");
        Collidy.enabled = false;

        puffermation.Current = "blink";
        while (ScaleX > 0)
        {
            ScaleX = Mathf.Lerp(ScaleX, -0.5f, Time.deltaTime * 4);
            yield return null;
        }
        ScaleX = 0;
        Rendy.enabled = false;

        if (Random.Range(0, 2) == 0)
        {
            PosX = rightpos;
        }
        else
        {
            PosX = leftpos;
        }


        yield return new WaitForSeconds(interval);
        Rendy.enabled = true;
        orangespikes.Rendy.enabled = true;

        while (ScaleX < 1)
        {
            ScaleX = Mathf.Lerp(ScaleX, 1.5f, Time.deltaTime * 4);
            orangespikes.ScaleX = ScaleX;
            yield return null;
        }
        ScaleX = 1;
        orangespikes.ScaleX = 1;

        orangespikes.Collidy.enabled = true;
        Collidy.enabled = true;

        bossState = 0;


        // Restarts the attack loop that Hurt stopped.
        StartCoroutine(MainRoutine());

    }

    private void Hurt()
    {
        // State 2 lasts through JustHurt, so further stomps only bounce the player and each switch
        // window yields one hit.
        if (bossState == 2)
        {
            Extras.Man().normJump = false;
            Extras.Sounds().SoundEffect("bounce");
            Extras.Man().doubleJump = true;
            Extras.Man().Jump(0);
            return;
        }
        
        if (bossState == 1)
        {
            // Stops MainRoutine and SwitchSides mid-animation, then sets the boss to full size and
            // hides its spikes so JustHurt starts from a known state.
            StopAllCoroutines();
            ScaleX = 1;
            orangespikes.Rendy.enabled = false;
            orangespikes.Collidy.enabled = false;
            orangespikes.ScaleX = 0;
            Collidy.enabled = true;
            Rendy.enabled = true;

            Extras.Man().normJump = false;
            Extras.Sounds().SoundEffect("bounce");
            Extras.Man().doubleJump = true;
            Extras.Man().Jump(0);
            bossState = 2;
            StartCoroutine(JustHurt());
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            // The player counts as above only when more than 0.7 units higher; in state 0, any
            // contact kills a player who is not invincible.
            if (bossState > 0 && Extras.Man().PosY > this.PosY + 0.7f)
            {
                Hurt();
            }
            else if (!Extras.Man().invincible)
            {
                collision.collider.GetComponent<Coinman>().Die();
            }
        }
    }
}
