/*
 * Runs a walking enemy that patrols between minX and maxX and reverses when Bump reports an object
 * on the Default layer. While flipped it stops and turns upside down. A stomp from the player
 * turns off its physics, squashes it and sets dying so FixedUpdate zeroes its velocity. It then
 * starts DieSoon, which calls Die with the stomping player after 0.5 seconds; Die clears that
 * player's normJump, drops items and destroys the enemy. A side hit kills a player who is not
 * invincible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boxling : Super
{

    [SerializeField] private float speed = 10f;

    [SerializeField] private float maxX = Mathf.Infinity;

    [SerializeField] private float minX = Mathf.NegativeInfinity;

    public bool r = true;

    private bool flipped;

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

        // While flipped it stands still at 180 degrees and skips the bound checks; another call to
        // Flipped rights it.
        if (flipped)
        {
            VelX = 0;
            Rotation = 180;
        }
        else
        {
            Rotation = 0;
            if (r)
            {
                VelX = speed;
            }
            else
            {
                VelX = -speed;
            }

            // Bounds are checked after the velocity is set, so a turn at a bound takes effect on
            // the next physics step.
            if (PosX >= maxX)
            {
                r = false;
            }
            else if (PosX <= minX)
            {
                r = true;
            }
        }
    }

    public void Die(Coinman  man)
    {
        man.normJump = false;
        DropInst();
        Destroy(gameObject);
    }

    public void Bump(GameObject bumper)
    {
        // Only bumpers on the layer named Default reverse it; bumpers on other layers are ignored.
        if (LayerMask.LayerToName(bumper.layer) == "Default")
        {
            r = !r;
        }
    }

    public void Flipped()
    {
        flipped = !flipped;
    }

    private IEnumerator DieSoon(Collider2D col)
    {
        yield return new WaitForSeconds(0.5f);
        Die(col.gameObject.GetComponent<Coinman>());
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            if (Extras.Top(collision.collider.gameObject, gameObject))
            {
                collision.collider.GetComponent<Coinman>().normJump = false;
                collision.collider.GetComponent<Coinman>().Jump(0);
                // A kinematic body with its collider off neither falls nor registers further hits
                // during the 0.5 second delay before Die.
                Rigidy.bodyType = RigidbodyType2D.Kinematic;
                Collidy.enabled = false;
                dying = true;
                // Halving the Y scale and lowering it by 0.25 shows it squashed while dying keeps
                // it still.
                transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y / 2);
                PosY -= 0.25f;
                Extras.Man().doubleJump = true;
                Extras.Sounds().SoundEffect("bounce");
                StartCoroutine(DieSoon(collision.collider));
            }
            else if (!Extras.Man().invincible)
            {
                collision.collider.GetComponent<Coinman>().Die();
            }
        }
    }
}
