/*
 * A villain NPC driven by a small state value. Trigger messages from other objects start
 * TriggerRoutine. If the player holds "vorb", that routine runs the handover cutscene; otherwise,
 * from state 0, it plays the introduction. OnTalk walks through the later lines. After the
 * cutscene the NPC sends Trigger to every redThings entry and destroys itself. The saved
 * "redtangleEncountered" flag and ActionDone let Start restore progress on load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Redtangle : TalkObj
{
    string[] first = new string[]
    {
        "Hello there.",
        "My name is Redtangle.",
        "I appear to have misplaced something...",
        "It's a green orb. I think it's somewhere on the west end of this farm, but I'm, uh...",
        "Currently immobilized.",
        "I would greatly appreciate if you would be so kind as to help..."
    };

    string[] second = new string[]
    {
        "Don't engage in conversation. Find the green orb on the west side of this farm."
    };

    string[] third = new string[]
    {
        "Find the Vorb. Give it to me.",
        "Refusal to do so may be highly detrimental to your health."
    };

    string[] fourth = new string[]
    {
        "ENOUGH CHITCHAT! DO NOT SPEAK TO AGAIN UNTIL I HAVE POSSESSION OF THE VORB OF THE FIELD!"
    };

    /// <summary>
    /// The states are: 0 not yet introduced, 1 introduced, 2 second line heard, 3 final warning
    /// that repeats, and 4 cutscene running, in which further Trigger calls return at once.
    /// </summary>
    int state = 0;
    Sprite startingSprite;
    public GameObject[] redThings;

    public void Trigger()
    {
        StartCoroutine(TriggerRoutine());
    }

    private void Start()
    {
        // The sprite is captured before any animation runs, so each talk can restore the resting
        // sprite afterwards.
        startingSprite = CurrentSprite();
        if (ActionDone)
        {
            // When the scene is already resolved, the end state is replayed by dropping,
            // triggering each linked object and leaving. With RequireReceiver, Unity logs an error
            // for any entry that has no Trigger method.
            Drop();
            foreach(GameObject thing in redThings)
            {
                thing.SendMessage("Trigger", SendMessageOptions.RequireReceiver);
            }
            Destroy(gameObject);
            return;
        }

        // After a reload the NPC starts at state 1, so the introduction is not repeated. States 2
        // and 3 are not kept, so those lines are heard again.
        if (SaveFile.currentFile.InventoryHas("redtangleEncountered")) {
            state = 1;
        }
    }

    IEnumerator TriggerRoutine()
    {
        if (state == 4)
        {
            yield break;
        }
        // The Vorb is checked before the state, so holding it runs the finale from any state from
        // 0 to 3.
        if (SaveFile.currentFile.InventoryHas("vorb"))
        {
            puffermation.Current = "idle";
            Audio.comp.SetBackgroundTrack("none");
            // State 4 is set before the first yield, so a Trigger that repeats during the cutscene
            // exits at the guard above.
            state = 4;
            yield return StartCoroutine(Dialogue.talky.Box(new string[]
            {
                "Ah, you're back.",
                "Now, don't me shy.",
                "GIVE ME THAT VORB!"
            }));
            yield return StartCoroutine(Extras.GetInstance<UseEffect>().LoseItem("vorb"));
            Audio.comp.SetBackgroundTrack("!redtangle");
            // The sprite grows in two steps, to scale 2 and then 3, and each step raises PosY by
            // 0.5, one unit in total.
            PosY += 0.5f;
            ScaleX = 2;
            ScaleY = 2;
            yield return StartCoroutine(Dialogue.talky.Box(new string[]
            {
                "It is finally in my possession!",
                "Who would've thought that the Blob of Brightness would play a key role in the return of the Redtangle?",
                "It's amazing what a rectangle can accomplish when his victim has amnesia...",
                "Regardless though, it is finally mine...",
                "THE VORB OF THE FIELD!"
            }));
            puffermation.Current = "angry";
            yield return StartCoroutine(Dialogue.talky.Box(new string[]
            {
                "It's been seventy years...",
                "That's an awfully long time to be immobile, you know!",
                "Trapped in this horrible place, nothing to entertain me but the occasional oink of a pig...",
                "BUT THOSE DAYS ARE NOW OVER!",
                "At long last, the reign of the Blobs is coming to an end!",
                "And all thanks to you, Blob of Brightness."
            }));
            ScaleX = 3;
            ScaleY = 3;
            PosY += 0.5f;
            // The player keeps the determined expression until Revert runs after the final
            // dialogue box.
            Extras.Man().GetComponent<Coinmations>().Determined();
            yield return StartCoroutine(Dialogue.talky.Box(new string[]
            {
                "THE LIMITLESS POWER I SO RIGHTFULLY DESERVE IS SO CLOSE I CAN TASTE IT.",
                "JUST SIX MORE VORBS TO GO AND I WILL ASSUME MY POSITION AS SUPREME RULER OF... WELL, ALL! OF EVERYTHING!",
                "aNd ThErE iS aBsOlUtElY NOTHING yOu CaN dO AbOuT iT!",
                "Do Me a FaVoR, WhY DoN'T yOu?",
                "Go TeLl tHaT BrOtHeR oF YoUrS tHaT rEdTaNgLe HaS ReTuRnEd."
            }));
            Drop();
            ActionDone = true;
            // Once the scene is resolved, the encounter flag is set to 0, and ActionDone is what
            // Start reads from then on.
            SaveFile.currentFile.InventorySet("redtangleEncountered", 0);
            Audio.comp.SetBackgroundTrack("farm");
            Extras.Man().GetComponent<Coinmations>().Revert();
            foreach (GameObject thing in redThings)
            {
                thing.SendMessage("Trigger", SendMessageOptions.RequireReceiver);
            }
            Destroy(gameObject);
        }
        else if (state == 0)
        {
            // The flag is written before the speech, so even an interrupted introduction puts a
            // later load into state 1.
            SaveFile.currentFile.InventorySet("redtangleEncountered", 1);
            puffermation.Current = "idle";
            yield return StartCoroutine(Dialogue.talky.Box(first));
            puffermation.Current = "none";
            Rendy.sprite = startingSprite;
            state++;
        }
    }

    protected override IEnumerator OnTalk()
    {
        // In states 0 and 4 no branch matches, so only the idle-then-reset animation runs; state 3
        // shows the angry face and never advances.
        puffermation.Current = "idle";
        if (state == 1)
        {
            yield return StartCoroutine(Dialogue.talky.Box(second));
            state++;
        }
        else if (state == 2)
        {
            yield return StartCoroutine(Dialogue.talky.Box(third));
            state++;
        } else if (state == 3)
        {
            puffermation.Current = "angry";
            yield return StartCoroutine(Dialogue.talky.Box(fourth));
        }
        puffermation.Current = "none";
        Rendy.sprite = startingSprite;
    }
}
