/*
 * A patrolling enemy that walks between minX and maxX, hops when it turns, and takes many stomps
 * to defeat. FixedUpdate drives movement from r, speed and the hurting and dying flags. A
 * collision from above starts the Hurt coroutine, which pauses the enemy, costs one health and
 * speeds it up. Die runs once health reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigDude : Super
{
    private bool hurting;
    private int health = 20;
    private bool dying;
    public float speed = 2.0f;
    public float maxX = Single.MaxValue;
    public float minX = Single.MinValue;
    public bool r = true;

    private void FixedUpdate()
    {
        if (dying)
        {
            VelX = 0f;
            return;
        }

        if (hurting)
        {
            VelX = 0;
            return;
        }

        Rotation = 0;
        if (r)
            VelX = speed;
        else
            VelX = -speed;
        // Turning sets VelY to 10 as a hop, and each physics step repeats it while the position
        // stays past a bound.
        if (PosX >= maxX)
        {
            r = false;
            VelY = 10f;
        }
        else if (PosX <= minX)
        {
            r = true;
            VelY = 10f;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        if (ActionDone)
        {
            Drop();
            Destroy(gameObject);
        }

        // With the default value, health 20 becomes 40 in this mode.
        if (Extras.WLAMODE)
            health *= 2;
    }

    public void Die()
    {
        Collidy.enabled = false;
        dying = true;
        transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y / 2);
        PosY -= 1;
        Extras.Man().doubleJump = true;
        Drop();
        ActionDone = true;
        Destroy(gameObject);
    }

    private IEnumerator Hurt()
    {
        Extras.Man().normJump = false;
        Extras.Sounds().SoundEffect("bounce");
        Extras.Man().doubleJump = true;
        Extras.Man().Jump(0);
        // The player is bounced before this check, so stomps during the 0.15 second pause still
        // bounce but cost no health.
        if (!hurting)
        {
            hurting = true;
            Rigidy.bodyType = RigidbodyType2D.Kinematic;
            ScaleY = 0.95f;
            PosY -= 0.2f;
            yield return new WaitForSeconds(0.15f);
            // Each hit raises speed by 0.5, so after 4 hits the default walk speed of 2 becomes 4.
            speed += 0.5f;
            health--;
            if (health <= 0)
            {
                Die();
            }
            else
            {
                Rigidy.bodyType = RigidbodyType2D.Dynamic;
                ScaleY = 1f;
                PosY += 0.2f;
                hurting = false;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            if (Extras.Man().PosY > PosY + 1.25f)
            {
                StartCoroutine(Hurt());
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
