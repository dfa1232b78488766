using UnityEngine;

/// <summary>
/// The talk cue shown above a talker in range.
/// </summary>
public class SpaceText : Super
{
    private void Start()
    {
        Rendy.enabled = false;
    }

    public void Show(Vector2 pos)
    {
        PosX = pos.x;
        PosY = pos.y;
        Rendy.enabled = true;
    }

    /// <summary>
    /// Hides the cue only when it stands at pos, so one talker leaving range keeps another's cue.
    /// </summary>
    public void HideAt(Vector2 pos)
    {
        if (PosX == pos.x && PosY == pos.y)
        {
            Rendy.enabled = false;
        }
    }
}
