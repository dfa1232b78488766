/*
 * A second villain scene, triggered once. It locks the camera at lockpos, switches the music and
 * the player's expression, and gives a speech. It then sets ActionDone, sends Trigger to
 * greenLock, starts that fight's track and destroys itself. Start removes the object on load once
 * ActionDone is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Redtangle2 : TalkObj
{
    string[] first = new string[]
    {
        "Well, look who's showed up!",
        "Why'd you decide to come back, anyway?",
        "Oh yeah- IT WAS YOUR ONLY OPTION!",
        "Anyway, this will unfortunately be the last time we cross paths before your death.",
        "How poetic that your final foe is the brother of your first, eh?",
        "As you well know, I'm not the only rectangle with a grudge against you.",
        "Well, I don't want to keep Greenlock waiting.",
        "He's been looking forward to this for a while, you know.",
        "So LoNg, BlOb Of bRiGhTnEsS!"
    };
    public GameObject greenLock;
    Sprite startingSprite;

    public Vector2 lockpos;

    public void Trigger()
    {
        StartCoroutine(TriggerRoutine());
    }

    private void Start()
    {
        startingSprite = CurrentSprite();
        if (ActionDone)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator TriggerRoutine()
    {
        puffermation.Current = "angry";
        Audio.comp.SetBackgroundTrack("!redtangle");
        Camera.main.GetComponent<Cam>().LockPos(lockpos);
        Extras.Man().GetComponent<Coinmations>().Determined();
        yield return StartCoroutine(Dialogue.talky.Box(first));
        // ActionDone is set only after the speech, so loading before the speech has finished plays
        // the scene again.
        ActionDone = true;
        Extras.Man().GetComponent<Coinmations>().Revert();
        // With RequireReceiver, greenLock must have a Trigger method, or Unity logs an error.
        greenLock.SendMessage("Trigger", SendMessageOptions.RequireReceiver);
        Audio.comp.SetBackgroundTrack("!greenlock");
        Destroy(gameObject);
    }
}
