/*
 * Holds three independent scene behaviours. Drop hides its listed objects at Start. It later
 * either reveals them, in place or scattered within 0.75 units, or spawns scattered copies pushed
 * in a random direction. FallingPurplePig stays kinematic until Trigger, then falls spinning while
 * holding the player's horizontal movement for 2.5 seconds; touching the player kills them half a
 * second later. Spiketrotter patrols between bounds and can be stomped only while flipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drop : Super
{
    public List<GameObject> drops;

    /// <summary>
    /// When set, DropItems reveals items where they were placed instead of scattering them.
    /// </summary>
    public bool retainPos;

    private void Start()
    {
        foreach (var drop in drops)
        {
            drop.SetActive(false);
        }
    }

    public void DropItems()
    {
        foreach (var drop in drops)
        {
            drop.SetActive(true);
            if (!retainPos)
            {
                drop.transform.position = new Vector3(Random.Range(PosX - 0.75f, PosX + 0.75f),
                    Random.Range(PosY - 0.75f, PosY + 0.75f), drop.transform.position.z);
                drop.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
            }

        }
    }

    public void DropItemsIns()
    {
        foreach (var d in drops)
        {
            // The source is activated before copying because a copy takes its active state from
            // the source; the source then stays active too.
            d.SetActive(true);
            var drop = Instantiate(d);
            drop.transform.position = new Vector3(Random.Range(PosX - 0.75f, PosX + 0.75f),
                Random.Range(PosY - 0.75f, PosY + 0.75f), d.transform.position.z);
            // Pushes the copy with a force of size 100 in a random direction;
            // GetComponentInChildren also checks the copy's own object.
            drop.GetComponentInChildren<Rigidbody2D>().AddForce(Random.insideUnitCircle.normalized * 100);
            drop.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        }
    }
}

public class FallingPurplePig : Super
{
    private void Start()
    {
        Rigidy.bodyType = RigidbodyType2D.Kinematic;
    }

    public void Trigger()
    {
        Extras.Man().freezeX = true;
        Rigidy.bodyType = RigidbodyType2D.Dynamic;
        // A random spin of up to 5000 degrees per second either way while it drops at 30 units per
        // second.
        Rigidy.angularVelocity = Random.Range(-5000, 5000);
        VelY = -30;
        StartCoroutine(FreePlayer());
    }

    private IEnumerator FreePlayer()
    {
        yield return new WaitForSeconds(2.5f);
        Extras.Man().freezeX = false;
    }

    /// <summary>
    /// Unity runs a collision message that returns IEnumerator as a coroutine, so the 0.5 second
    /// wait before DieInstantly does not stall physics.
    /// </summary>
    private IEnumerator OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("Player"))
        {
            Extras.Disable(Extras.Coin());
            Extras.Sounds().SoundEffect("crash");
            yield return new WaitForSeconds(0.5f);
            Extras.Man().DieInstantly();
        }
    }
}

public class Spiketrotter : Super
{
    [SerializeField] private float speed = 10f;

    [SerializeField] private float maxX = Mathf.Infinity;

    [SerializeField] private float minX = Mathf.NegativeInfinity;

    public bool r = true;

    private bool dying;

    private bool flipped;

    public void Flipped()
    {
        flipped = !flipped;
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

        // Rotation is reset on each step, so unflipping rights it straight away.
        Rotation = 0;
        if (flipped)
        {
            Rotation = 180;
            VelX = 0;
        }
        else
        {
            if (r)
            {
                VelX = speed;
            }
            else
            {
                VelX = -speed;
            }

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

    private IEnumerator DieSoon(Collider2D col)
    {
        yield return new WaitForSeconds(0.5f);
        Die(col.gameObject.GetComponent<Coinman>());
    }

    public void Die(Coinman man)
    {
        man.normJump = false;
        DropInst();
        Destroy(gameObject);
    }

    public void Bump(GameObject bumper)
    {
        if (LayerMask.LayerToName(bumper.layer) == "Default")
        {
            r = !r;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            // Unflipped, any contact kills a player who is not invincible, and the method returns
            // early; only a flipped trotter can be stomped.
            if (!flipped)
            {
                if (!collision.collider.GetComponent<Coinman>().invincible)
                {
                    collision.collider.GetComponent<Coinman>().Die();
                }
                return;
            }

            if (Extras.Top(collision.collider.gameObject, gameObject))
            {
                collision.collider.GetComponent<Coinman>().normJump = false;
                collision.collider.GetComponent<Coinman>().Jump(0);
                Rigidy.bodyType = RigidbodyType2D.Kinematic;
                Collidy.enabled = false;
                dying = true;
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
