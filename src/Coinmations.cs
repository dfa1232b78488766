using UnityEngine;

/// <summary>
/// The player's faces.
/// </summary>
public class Coinmations : Super
{
    private string before;

    public void Determined()
    {
        // A second call before Revert overwrites the saved face.
        before = puffermation.Current;
        puffermation.Current = "determined";
    }

    public void Revert()
    {
        puffermation.Current = before;
    }
}
