/*
 * A talkable object that switches the background track to song for the length of the conversation
 * and then restores the track that was playing before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkSong : TalkObj
{
    public string song;

    protected override IEnumerator OnTalk()
    {
        string current = Extras.Sounds().CurrentTrack;
        Extras.Sounds().SetBackgroundTrack(song);
        yield return base.OnTalk();
        Extras.Sounds().SetBackgroundTrack(current);
    }
}
