using UnityEngine;

/// <summary>
/// The main camera: follows the player unless locked in place.
/// </summary>
public class Cam : Super
{
    private bool locked;
    private Vector2 lockPos;
    private float z;

    private void Start()
    {
        z = PosZ;
    }

    public void LockPos(Vector2 pos)
    {
        locked = true;
        lockPos = pos;
    }

    public void Unlock()
    {
        locked = false;
    }

    private void LateUpdate()
    {
        Vector2 to = locked ? lockPos : (Vector2)Extras.Man().transform.position;
        transform.position = new Vector3(to.x, to.y, z);
    }
}
