/*
 * A melee tool that appears beside the player and sends Flipped to any trigger collider it touches
 * while its hitbox is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlipperTool : Super
{
    Coinman man;
    bool inUse = false;
    // Start is called before the first frame update
    void Start()
    {
        Rendy.enabled = false;
        Collidy.enabled = false;
        man = Extras.Man();
    }

    /// <summary>
    /// It is always placed 1.45 units to the side the player faces, even when a swing is already
    /// running; inUse then stops a second swing from starting. During a swing the doubleJump flag
    /// is cleared and horizontal movement is frozen. The collider is live from the start of "use"
    /// until 0.1 s after that animation ends.
    /// </summary>
    public IEnumerator Flip()
    {
        if (man.r)
        {
            PosX = man.PosX + 1.45f;
            ScaleX = 1;
        } else
        {
            PosX = man.PosX - 1.45f;
            ScaleX = -1;
        }
        if (inUse)
        {
            yield break;
        }
        man.doubleJump = false;
        inUse = true;
        Collidy.enabled = true;
        Rendy.enabled = true;
        man.freezeX = true;
        yield return puffermation.RunOnce("use");
        yield return new WaitForSeconds(0.1f);
        Collidy.enabled = false;
        yield return puffermation.RunOnce("disable");
        man.freezeX = false;
        puffermation.Current = "none";
        inUse = false;
        Rendy.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        coll.SendMessage("Flipped", SendMessageOptions.DontRequireReceiver);
    }
}
