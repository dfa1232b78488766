/*
 * Sits on a Spring's child object and toggles the parent's flip. While flipped, this collider
 * becomes Ground on layer 0, used by an effector, and the parent's collider is turned off. When
 * unflipped, it goes back to Untagged on layer 7 and the parent's collider is turned on again.
 */
using UnityEngine;

public class SpringGroundCol : Super
{
    public void Flipped()
    {
        Spring spring = transform.parent.GetComponent<Spring>();
        spring.Flip();
        if (spring.flipped)
        {
            Collidy.usedByEffector = true;
            transform.parent.GetComponent<Collider2D>().enabled = false;
            transform.tag = "Ground";
            gameObject.layer = 0;
        }
        else
        {
            Collidy.usedByEffector = false;
            transform.parent.GetComponent<Collider2D>().enabled = true;
            transform.tag = "Untagged";
            gameObject.layer = 7;
        }
    }
}
