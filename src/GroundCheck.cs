using UnityEngine;

/// <summary>
/// A sensor on a child object: side 1 under the feet, 0 and -1 the sides. It is grounded while it
/// touches something solid, and tells its parent what it bumped into.
/// </summary>
public class GroundCheck : Super
{
    public int side = 1;
    private int touching;

    public bool Grounded => touching > 0;

    public static GroundCheck GetGroundCheck(GameObject go, int side)
    {
        foreach (var check in go.GetComponentsInChildren<GroundCheck>())
        {
            if (check.side == side)
            {
                return check;
            }
        }
        return null;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.isTrigger)
        {
            touching++;
            transform.parent.SendMessage("Bump", other.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!other.isTrigger)
        {
            touching--;
        }
    }
}
