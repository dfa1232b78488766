/*
 * A boss that is held in place until the current area becomes its arena, then charges back and
 * forth, accelerating each physics step. It pauses at each wall bump and fires a key projectile
 * every third bump. Bump reports wall contact, BumpedWall picks the new direction and speed, and
 * KeyAttack spawns the projectile. Touching the player while the player holds the boss key uses up
 * the key and runs Hurt, which tightens the timing values. When health reaches zero, Hurt calls
 * Die, which releases the camera and music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigLock : Super
{
    private bool bad = true;
    private bool dying;
    private int bumps;
    private float interval = 0.8f;
    private int health = 3;
    private float keySpeed = 7f;
    public GameObject keyProj;
    private bool r = true;
    [SerializeField] private float speed = 10;
    private float accelSpeed = 0.3f;

    private Vector3 freezePos = new Vector3(0f, 0f, 0f);
    private bool frozen;
    private bool started;
    private bool hurting;

    // Start is called before the first frame update
    private void Start()
    {
        if (ActionDone)
        {
            Drop();
            Destroy(gameObject);
        }

        // Start keeps the boss frozen at its placed position, and Update snaps it back there each
        // frame until the arena starts.
        freezePos = transform.position;
        frozen = true;

        if (Extras.WLAMODE)
            health = 7;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Extras.Data().area == "biglock_arena" && !started)
        {
            frozen = false;
            started = true;
            Camera.main.GetComponent<Cam>().LockPos(new Vector2(16, -91.5f));
            Extras.Sounds().SetBackgroundTrack("!smallboss");
        }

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

        if (started)
        {
            // Acceleration grows the magnitude in the current direction; a speed of exactly 0, as
            // set during a wall pause, stays 0.
            if (speed > 0)
                speed += accelSpeed;
            else if (speed < 0) speed -= accelSpeed;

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
        GameObject keyThing = Instantiate(keyProj);
        KeyProj keyProjectile = keyThing.GetComponent<KeyProj>();
        keyProjectile.r = !r;
        keyProjectile.speed = keySpeed;
        // Without the key, bad alternates true, false, true across attacks, starting from true;
        // holding the key forces each projectile's bad to true.
        if (SaveFile.currentFile.InventoryHas("bossKey"))
            bad = true;

        keyProjectile.bad = bad;
        keyThing.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
        bad = !bad;
        yield return new WaitForSeconds(1.5f);
    }

    private IEnumerator BumpedWall()
    {
        bumps++;

        if (bumps == 3)
        {
            // Waiting on KeyAttack adds its 1.5 second delay before the bump counter resets and
            // the wall pause begins.
            yield return StartCoroutine(KeyAttack());
            bumps = 0;
        }

        // Direction is chosen from position: a boss at x 20 or less heads right with speed 1, and
        // one above 20 heads left with speed -1.
        r = transform.position.x <= 20;

        speed = 0;
        yield return new WaitForSeconds(interval);
        if (r)
            speed = 1;
        else
            speed = -1;
    }

    public void Bump(GameObject bumper)
    {
        if (hurting)
            return;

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
                accelSpeed += 0.13f;
                keySpeed += 1.1f;
                // The pause interval goes 0.8, then 0.69, then 0.58 over the first two hits.
                interval -= 0.11f;
                // BumpedWall increments this to 0, so three more wall bumps are needed before the
                // next key attack.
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
            if (Extras.Top(man.gameObject, gameObject))
            {
                Extras.Sounds().SoundEffect("bounce");
                man.normJump = false;
                man.Jump(0);
                man.doubleJump = true;
            }

            if (hurting)
                return;
            if (!collision.collider.GetComponent<Coinman>().invincible && !dying)
            {
                if (SaveFile.currentFile.InventoryHas("bossKey"))
                {
                    SaveFile.currentFile.InventoryRemove("bossKey");
                    // Stopping all coroutines cancels a pending wall pause or key attack so only
                    // Hurt runs; Hurt restarts BumpedWall itself if the boss survives.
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
