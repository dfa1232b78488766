/*
 * Piggyblock patrols between minX and maxX and turns whenever a ground check with argument -1
 * reports grounded. A stomp squishes it, turns it around and makes it move at squishspeed. A
 * second stomp squashes it, and it is destroyed after 0.5 seconds. Trigger forwards a player's
 * entry into its trigger collider as a Trigger message to toTrigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Piggyblock : Super
{
    [SerializeField] private float speed = 10f;

    [SerializeField] private float squishspeed = 15f;

    [SerializeField] private float maxX = Mathf.Infinity;

    [SerializeField] private float minX = Mathf.NegativeInfinity;

    public bool r = true;

    private bool squished;

    private bool dying;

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
            // Fetched again on each step; r toggles on every physics step it reports grounded.
            if (GroundCheck.GetGroundCheck(gameObject, -1).Grounded)
            {
                r = !r;
            }
        }

        // The sprite mirrors when moving left.
        FlipX = !r;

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
        // Two stomps kill: the second turns off its physics and collider so no further hits arrive
        // while DieSoon waits.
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

public class Trigger : Super
{
    public GameObject toTrigger;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") && toTrigger != null)
        {
            // DontRequireReceiver means a target without a Trigger method raises no error;
            // GreenLock and FallingPurplePig both define one.
            toTrigger.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
        }
    }
}
