/*
 * The base class for talkable objects. While the player is within dist, it shows a Space cue
 * cueOffset units above itself, and pressing Space starts OnTalk. Subclasses override OnTalk; by
 * default it shows text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkObj : Super
{
    public float dist = 1.5f;
    public float cueOffset = 1;
    SpaceText s;
    /// <summary>
    /// Cleared when a talk starts and set again only when the player walks out of range, so each
    /// visit allows one conversation and the cue stays hidden until the player leaves.
    /// </summary>
    private bool canTalk = true;

    [SerializeField]
    public string[] text;

    protected virtual IEnumerator OnTalk()
    {
        yield return StartCoroutine(Dialogue.talky.Box(text));
    }

    protected virtual void Update()
    {
        s = Extras.SpaceText();
        if (Vector2.Distance(transform.position, Extras.Man().transform.position) < dist)
        {
            if (canTalk)
            {
                s.Show(new Vector2(PosX, PosY + cueOffset));
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    canTalk = false;
                    StartCoroutine(OnTalk());
                }
            } else
            {
                s.HideAt(new Vector2(PosX, PosY + cueOffset));
            }
        }
        else
        {
            canTalk = true;
            s.HideAt(new Vector2(PosX, PosY + cueOffset));
        }
    }
}
