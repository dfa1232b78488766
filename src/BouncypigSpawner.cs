/*
 * Runs a wave of pigs once triggered: it locks the camera, changes the music, and spawns total
 * pigs from its own position at shrinking intervals with rising jump heights. Each pig reports
 * back through PigDefeated. Once all pigs are defeated it unlocks the camera, marks the action
 * done and calls End, which triggers the appearOnDefeat objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouncypigSpawner : Super
{
    private float interval = 3.5f;
    private float nextHeight = 3.0f;
    private float total = 13f;
    private bool on;
    private float pigsdefeated;
    private float pigsspawned;
    public GameObject pig;
    public Vector2 lockPos;
    public GameObject[] appearOnDefeat;

    // Start is called before the first frame update
    private void Start()
    {
        // A wave that is already complete skips straight to End.
        if (ActionDone)
        {
            End();
        }
    }
    
    public void Trigger()
    {
        if (!on)
        {
            on = true;
            Camera.main.GetComponent<Cam>().LockPos(lockPos);
            Audio.comp.SetBackgroundTrack("!bouncypigstampede");
            StartCoroutine(SpawnPigs());
        }
    }

    private void End()
    {
        foreach (var obj in appearOnDefeat)
        {
            obj.SendMessage("Trigger");
        }
        Destroy(gameObject);
    }

    public void PigDefeated()
    {
        pigsdefeated++;
        if (pigsdefeated == total)
        {
            Camera.main.GetComponent<Cam>().Unlock();
            Audio.comp.SetBackgroundTrack("farm");
            ActionDone = true;
            End();
        }
    }

    private void SpawnPig()
    {
        // Jump heights run from 4.3 for the first pig up to 19.9 for the thirteenth.
        nextHeight += 1.3f;
        pigsspawned++;
        var spawnn = Instantiate(pig);
        var spawnpig = spawnn.GetComponent<BouncypigChild>();
        spawnpig.bps = GetComponent<BouncypigSpawner>();
        spawnpig.jumpHeight = nextHeight;
        spawnpig.PosX = PosX;
        spawnpig.PosY = PosY;
    }

    private IEnumerator SpawnPigs()
    {
        while (true)
        {
            SpawnPig();
            if (pigsspawned >= total)
                yield break;
            
            yield return new WaitForSeconds(interval);
            // The waits shrink by 0.1 each time: 3.5, then 3.4, down to 2.4 before the thirteenth
            // pig.
            interval -= 0.1f;
        }
    }
}
