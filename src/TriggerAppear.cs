using UnityEngine;

public class TriggerAppear : Super
{
    // Start is called before the first frame update
    void Start()
    {
        Rendy.enabled = false;
        Collidy.enabled = false;
    }

    public void Trigger()
    {
        // Only spikes become visible. Other objects just gain their collider.
        if (GetComponent<Spike>() != null)
        {
            Rendy.enabled = true;
        }
        Collidy.enabled = true;
    }
}
