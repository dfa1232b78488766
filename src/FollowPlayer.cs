/*
 * A companion that trails the player. Each frame it lerps toward the last entry of Coinman's
 * oldPositions, offset 0.25 units toward the near side, and faces left or right through a 0 or 180
 * degree Y rotation.
 */
using UnityEngine;

public class FollowPlayer : Super
{
    Coinman man;

    void Start()
    {
        man = Extras.Man();
    }

    void Update()
    {
        // Nothing moves until oldPositions has an entry, because the target is read from its last
        // element.
        if (man.oldPositions.Count > 0)
        {
            if (this.transform.position.x < man.transform.position.x)
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                transform.position = Vector3.Lerp(transform.position, new Vector3(man.oldPositions[man.oldPositions.Count - 1].x - 0.25f, man.oldPositions[man.oldPositions.Count - 1].y, 10), 20 * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(man.oldPositions[man.oldPositions.Count - 1].x + 0.25f, man.oldPositions[man.oldPositions.Count - 1].y, 10), 20 * Time.deltaTime);
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            // A hard clamp keeps it within 2.3 units of the player horizontally, overriding the
            // lerp. For example, with the player at x 5, a follower at 2.4 is snapped to 2.7.
            if (transform.position.x < man.transform.position.x - 2.3f)
            {
                transform.position = new Vector3(man.transform.position.x - 2.3f, transform.position.y);
            }
            else if (transform.position.x > man.transform.position.x + 2.3f)
            {
                transform.position = new Vector3(man.transform.position.x + 2.3f, transform.position.y);
            }
        }
    }
}
