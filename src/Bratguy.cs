/*
 * An NPC mourns a lost item until the player arrives carrying "goldbrat". He then takes it,
 * records the handover in the save, and from then on greets the player as a shopkeeper. Update
 * picks his animation from ActionDone and the noticed flag. OnTalk, which the TalkObj base starts
 * when Space is pressed nearby, chooses one of three dialogue paths from the inventory and
 * ActionDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bratguy : TalkObj
{
    string[] sad = new string[]
    {
        "...",
        "My bratwurst...",
        "MY GOLDEN BRATWURST!",
        "LOST!",
        "ALONE!",
        "Oh, woe is me..."
    };

    string[] beforeBrat = new string[]
    {
        "My little bratwurst...",
        "All alone..."
    };
    string[] noticeBrat = new string[]
    {
        "WAIT! IS THAT WHAT I THINK IT IS?!",
        "YOU HAVE THE BRAT!",
        "MY GOLDEN BRATWURST!",
        "GIVE ME THAT!!!"
    };
    string[] happy = new string[]
    {
        "Ah... You are home, little bratwurst.",
        "Thanks! You can shop here any time."
    };
    string[] shop = new string[]
    {
        "Wanna buy something?",
        "Just walk up to an item and press enter.",
        "You can buy bratwurst in exchange for Stars and Bratwurst Bucks."
    };
    /// <summary>
    /// Set only partway through the handover, before ActionDone is set at its end, so the face can
    /// turn happy while the item is still being taken.
    /// </summary>
    bool noticed;

    protected override void Update()
    {
        base.Update();
        // His face follows ActionDone every frame, and turns happy once he notices the brat, so he stays happy through and after the handover.
        if (ActionDone || noticed)
        {
            puffermation.Current = "happy";
        }
        else
        {
            puffermation.Current = "sad";
        }
    }

    protected override IEnumerator OnTalk()
    {
        if (!ActionDone)
        {
            if (SaveFile.currentFile.InventoryHas("goldbrat"))
            {
                yield return StartCoroutine(Dialogue.talky.Box(beforeBrat));
                // The face is switched at once here rather than waiting for the next Update.
                noticed = true;
                puffermation.Current = "happy";
                yield return StartCoroutine(Dialogue.talky.Box(noticeBrat));
                yield return StartCoroutine(Extras.GetInstance<UseEffect>().LoseItem("goldbrat"));
                ActionDone = true;
                // ShopItem checks for "gavegold" on items marked requiresGold, so those items only
                // respond after this line has run.
                SaveFile.currentFile.InventoryAdd("gavegold", 1);
                yield return StartCoroutine(Dialogue.talky.Box(happy));
            }
            else
            {
                yield return StartCoroutine(Dialogue.talky.Box(sad));
            }
        }
        else
        {
            yield return StartCoroutine(Dialogue.talky.Box(shop));
        }
    }
}
