/*
 * A bounce pad. A player who lands on it from above while falling gets VelY set to power and the
 * doubleJump flag set. An Enemy that lands on it gets 85 percent of power. In both cases the
 * bounce animation plays and the resting sprite is then restored. While the spring is flipped it
 * does not bounce anything; SpringGroundCol toggles the flip and swaps the colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spring : Super
{
    private Puffermation mat;
    private Sprite main;
    public bool flipped = false;
    [SerializeField] float power = 750;

    // Start is called before the first frame update
    void Start()
    {
        // A spring placed as flipped is reset and then flipped through its child, so the rotation
        // and collider swap always go through the same path.
        if (flipped)
        {
            flipped = false;
            GetComponentInChildren<SpringGroundCol>().Flipped();
        }
        mat = GetComponent<Puffermation>();
        main = Extras.CurrentSprite(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!flipped)
        {
            Coinman man = collision.collider.GetComponent<Coinman>();
            // Both the tag check and the height check are needed: the player must be moving down
            // and be more than 0.1 units above the spring's origin, so side contact does not
            // bounce. Enemies also bounce at zero vertical speed.
            if (collision.collider.CompareTag("Player") && man.VelY < 0 && man.PosY > transform.position.y + 0.1f)
            {
                StartCoroutine(RunBounce(man));
            }
            else if (collision.collider.CompareTag("Enemy") && collision.collider.GetComponent<Super>().VelY <= 0 && collision.collider.GetComponent<Super>().PosY > transform.position.y + 0.1f)
            {
                StartCoroutine(RunBounceCol(collision.collider));
            }
        }
    }

    public void Flip()
    {
        flipped = !flipped;
        if (flipped)
        {
            Rotation = 90;
        }
        else
        {
            Rotation = 0;
        }
    }

    IEnumerator RunBounceCol(Collider2D col)
    {
        // For example, with the default power of 750 an enemy gets VelY 637.5.
        col.GetComponent<Super>().VelY = power * 0.85f;
        yield return StartCoroutine(mat.RunOnce("bounce"));
        Extras.SetImage(gameObject, main);
    }

    IEnumerator RunBounce(Coinman man)
    {
        man.VelY = power;
        man.normJump = false;
        man.doubleJump = true;
        yield return StartCoroutine(mat.RunOnce("bounce"));
        Extras.SetImage(gameObject, main);
    }
}
