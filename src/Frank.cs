/*
 * A one-time character. When the player collides with it, it rants over a special track and then
 * shrinks away. ActionDone is set before the dialogue, so once the rant has begun, Start removes
 * the character on the next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Frank : Super
{
    string[] text = new string[]
    {
        "OUCH!",
        "YOU JUST JUMPED ON MY HEAD!",
        "Why would you do such a thing?!",
        "I swear, if I had arms, I would smack you in the face!",
        "Sadly, though, I don't...",
        "But be on your guard!",
        "I will strike back when you least expect it!",
        "Trust me, you will NEVER see it coming.",
        "By the way...",
        "My name is Frank.",
        "Remember that name...",
        "FOR IT WILL BE YOUR DOWNFALL!"
    };

    private void Start()
    {
        if (ActionDone)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("Player")) {
            StartCoroutine(Talk());
        }
    }

    IEnumerator Talk()
    {
        puffermation.Current = "mad";
        ActionDone = true;
        Extras.Sounds().SetBackgroundTrack("!frank");
        yield return Dialogue.talky.Box(text);
        Extras.Sounds().SetBackgroundTrack("none");
        // The collider is turned off before the shrink so that later contact cannot start another
        // Talk.
        Collidy.enabled = false;
        // ScaleX is eased toward -0.5 rather than 0 so the lerp actually crosses zero and the loop
        // ends, instead of only approaching zero.
        while(ScaleX > 0)
        {
            ScaleX = Mathf.Lerp(ScaleX, -0.5f, Time.deltaTime * 4);
            yield return null;
        }
        Destroy(gameObject);
    }
}
