/*
 * A bouncing pig, spawned by BouncypigSpawner, that hops continually and needs two stomps to
 * defeat. It turns at its bounds or when the second ground check fires. The first stomp squishes
 * it, so it moves faster, jumps higher and reverses. The second flattens it and disables its
 * collider, and half a second later Die notifies the spawner through bps, which must be set by
 * then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouncypigChild : Super
{
    [SerializeField] private float speed = 10;
    [SerializeField] private float squishspeed = 15;
    [SerializeField] private float maxX = float.MaxValue;
    [SerializeField] private float minX = float.MinValue;
    public bool r = true;
    private bool squished;
    private bool dying;
    public float jumpHeight = 10f;
    public BouncypigSpawner bps;
    private GroundCheck gc;

    // Start is called before the first frame update
    private void Start()
    {
        gc = GroundCheck.GetGroundCheck(gameObject, 1);
        // The starting direction is random, with about even odds of right or left.
        if (Random.value > 0.5f)
            r = true;
        else
            r = false;
    }

    private void FixedUpdate()
    {
        if (dying)
        {
            VelX = 0;
            VelY = 0;
            puffermation.Current = "none";
            return;
        }

        // Bounds take priority; the check fetched with argument 0 reverses direction only when the
        // pig is inside them.
        if (PosX >= maxX)
        {
            r = false;
        }
        else if (PosX <= minX)
        {
            r = true;
        }
        else if (GroundCheck.GetGroundCheck(gameObject, 0).Grounded)
        {
            r = !r;
        }

        FlipX = !r;
        if (gc.Grounded)
        {
            if (squished)
            {
                VelY = jumpHeight;
            }
            else
            {
                // Unsquished pigs jump with 70 percent of jumpHeight, so the spawner's first pig,
                // with 4.3, jumps with 3.01.
                VelY = jumpHeight * 0.7f;
            }
        }

        if (r)
        {
            if (squished)
                VelX = squishspeed;
            else
                VelX = speed;
        }
        else
        {
            if (squished)
                VelX = -squishspeed;
            else
                VelX = -speed;
        }
    }

    public void Die()
    {
        Extras.Man().normJump = false;
        DropInst();
        bps.PigDefeated();
        Destroy(gameObject);
    }

    public void Flipped()
    {
        r = !r;
    }

    private void Hurt()
    {
        if (squished)
        {
            Rigidy.bodyType = RigidbodyType2D.Kinematic;
            ScaleY *= 0.5f;
            PosY -= 0.25f;
            // With its collider off and its body kinematic, the pig can no longer be stomped
            // during the 0.5 second wait.
            Collidy.enabled = false;
            StartCoroutine(DieSoon());
        }
        else
        {
            puffermation.Current = "squished";
            squished = true;
            r = !r;
        }
    }

    private IEnumerator DieSoon()
    {
        // Setting dying first makes FixedUpdate hold the pig still, with no animation, until Die
        // runs.
        dying = true;
        yield return new WaitForSeconds(0.5f);
        Die();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            if (Extras.Top(collision.gameObject, gameObject))
            {
                collision.collider.GetComponent<Coinman>().normJump = false;
                collision.collider.GetComponent<Coinman>().Jump(0);
                Extras.Man().doubleJump = true;
                Extras.Sounds().SoundEffect("bounce");
                Hurt();
            }
            else
            {
                if (!Extras.Man().invincible)
                {
                    collision.collider.GetComponent<Coinman>().Die();
                }
            }
        }
    }
}
