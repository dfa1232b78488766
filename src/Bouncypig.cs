/*
 * Runs a bouncing enemy that patrols left and right, hops whenever it is grounded and can be
 * stomped twice. FixedUpdate sets its velocity on each physics step from the shared flags r,
 * squished and dying. A stomp in OnCollisionEnter2D calls Hurt. The first stomp sets squished,
 * which makes it hop higher and move faster. The second starts DieSoon, which sets dying so
 * FixedUpdate freezes the body, then calls Die after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bouncypig : Super
{

    [SerializeField] private float speed = 10f;

    [SerializeField] private float squishspeed = 15f;

    [SerializeField] private float maxX = Mathf.Infinity;

    [SerializeField] private float minX = Mathf.NegativeInfinity;

    public bool r = true;

    /// <summary>
    /// An int, so jumpHeight/2 in FixedUpdate uses integer division: 10/2 gives a hop velocity of 5
    /// before the enemy is squished.
    /// </summary>
    private int jumpHeight = 10;

    private bool squished;

    private bool dying;

    private GroundCheck gc;

    private void Start()
    {
        // The check built with argument 1 is cached and read for hopping. The one with argument 0
        // is fetched again on each step in FixedUpdate and is only used to turn around.
        gc = GroundCheck.GetGroundCheck(gameObject, 1);
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        if (dying)
        {
            VelX = 0;
            VelY = 0;
            puffermation.Current = "none";
            return;
        }

        // Bounds win over the ground check: at or past maxX it heads left, at or below minX it
        // heads right. With the infinite defaults, only the ground check can turn it.
        if (PosX >= maxX)
        {
            r = false;
        }
        else if (PosX <= minX)
        {
            r = true;
        }
        else
        {
            if (GroundCheck.GetGroundCheck(gameObject, 0).Grounded)
            {
                // Toggles r on every physics step that this check reports grounded.
                r = !r;
            }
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
                VelY = jumpHeight/2;
            }
        }

        if (r)
        {
            if (squished)
            {
                VelX = squishspeed;
            }
            else
            {
                VelX = speed;
            }
        }
        else
        {
            if (squished)
            {
                VelX = -squishspeed;
            }
            else
            {
                VelX = -speed;
            }
        }


    }

    public void Die()
    {
        Extras.Man().normJump = false;
        DropInst();
        Destroy(gameObject);
    }

    public void Flipped()
    {
        r = !r;
    }

    private void Hurt()
    {
        // While unsquished it becomes squished and turns around. Once squished, it becomes
        // kinematic, is halved in height, drops 0.25 and loses its collider, so no further hits
        // reach here during DieSoon's delay.
        if (squished)
        {
            Rigidy.bodyType = RigidbodyType2D.Kinematic;
            ScaleY *= 0.5f;
            PosY -= 0.25f;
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
        dying = true;
        yield return new WaitForSeconds(0.5f);
        Die();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            // A hit from above clears normJump and calls Jump(0) on the player, then grants a
            // double jump; any other contact kills a player who is not invincible.
            if (Extras.Top(collision.collider.gameObject, gameObject))
            {
                collision.collider.GetComponent<Coinman>().normJump = false;
                collision.collider.GetComponent<Coinman>().Jump(0);
                Extras.Man().doubleJump = true;
                Extras.Sounds().SoundEffect("bounce");
                Hurt();
            }
            else if (!Extras.Man().invincible)
            {
                collision.collider.GetComponent<Coinman>().Die();
            }
        }
    }
}
