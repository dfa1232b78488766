/*
 * An NPC whose lines depend on whether the save holds "portalpass", the item Portal requires
 * before it works. It relies on TalkObj for proximity and the Space key and overrides only OnTalk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PortalPancake : TalkObj
{
    string[] notBought = new string[]
    {
        "Hello.",
        "I am Mr Pancake.",
        "I found a thing.",
        "Buy it if you want.",
        "That is all."
    };

    string[] bought = new string[]
    {
        "Hello.",
        "I am Mr. Pancake.",
        "I hope you are enjoying the thing.",
        "That is all."
    };

    protected override IEnumerator OnTalk()
    {
        if (SaveFile.currentFile.InventoryHas("portalpass"))
        {
            yield return StartCoroutine(Dialogue.talky.Box(bought));
        } else
        {
            yield return StartCoroutine(Dialogue.talky.Box(notBought));
        }
    }
}
