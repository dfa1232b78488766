/*
 * A door opened by messages. Trigger plays the child's blink animation and a sound and then
 * destroys the door. TriggerInst destroys it at once; RedButton sends TriggerInst when it loads
 * already pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Triggerdoor : Super
{
    Puffermation circlemation;
    // Start is called before the first frame update
    void Start()
    {
        circlemation = GetComponentInChildren<Puffermation>();
    }

    public void TriggerInst()
    {
        Destroy(gameObject);
    }

    public void Trigger()
    {
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        yield return circlemation.RunOnce("blink");
        Audio.comp.SoundEffect("unlock2");
        TriggerInst();
    }
}
