using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part for one small scene, with scripted keys and contacts.
/// </summary>
public static class Program
{
    static Coinman man;

    public static void Main()
    {
        // A fresh folder each run, so the save made at the pole never meets a file left by an
        // earlier run.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid());
        Host.AddScene("Farm", BuildFarm);
        SceneManager.LoadScene("Farm");
        Host.Step();
        man = Extras.Man();

        Say("Walk right to the star.");
        WalkInto("Star", 3);
        Say("Pick up the key and open the lock.");
        WalkInto("Key", 6);
        WalkInto("Lock", 8.5f);
        Say("Talk to the pig farmer.");
        WalkTo(11);
        // One tap for each of the farmer's three lines.
        for (int line = 0; line < 3; line++)
        {
            Tap(KeyCode.Space);
        }
        Say("Stomp the Boxling.");
        var boxling = GameObject.Find("Boxling");
        man.transform.position = boxling.transform.position + new Vector3(0, 1);
        Host.Touch(man.gameObject, boxling);
        Host.Step(40);
        Say("Save at the pole.");
        WalkInto("Pole", 20);
        WalkTo(22);
        Host.Untouch(man.gameObject, GameObject.Find("Pole"));
        Say("Run into the Spiketrotter.");
        Host.Touch(man.gameObject, GameObject.Find("Spiketrotter"));
        Host.Step(2);
        // The player dies here and is replaced, so it is fetched again.
        man = Extras.Man();
        Say("Back at the pole, at x " + man.PosX.ToString("F1") + ".");
    }

    static void BuildFarm()
    {
        World.Basics();
        World.Zone("Star", 3, 0).AddComponent<Star>();
        World.Zone("Key", 6, 0).AddComponent<Key>();
        World.Thing("Lock", 9, 0).AddComponent<Lock>();
        World.Thing("Farmer", 12, 0).AddComponent<TalkObj>().text = new[] { "Oink.", "The pigs ran off again.", "Mind the spikes." };
        var boxling = World.Thing("Boxling", 16, 0);
        boxling.AddComponent<Boxling>().Set("speed", 1f).Set("minX", 15f).Set("maxX", 17f);
        World.Sensor(boxling, 0);
        World.Zone("Pole", 20, 0).AddComponent<Pole>();
        World.Thing("Spiketrotter", 24, 0).AddComponent<Spiketrotter>().Set("speed", 0f);
    }

    static void WalkInto(string name, float x)
    {
        WalkTo(x);
        Host.Touch(man.gameObject, GameObject.Find(name));
        Host.Step();
    }

    static void WalkTo(float x)
    {
        var key = x > man.PosX ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Host.Press(key);
        // Stops on the first frame at or past x, so the player may overshoot by one frame's walk;
        // if x equals PosX nothing is walked.
        while (key == KeyCode.RightArrow ? man.PosX < x : man.PosX > x)
        {
            Host.Step();
        }
        Host.Release(key);
        Host.Step();
    }

    static void Tap(KeyCode key)
    {
        // Press and release each get their own frame, so each is seen once.
        Host.Press(key);
        Host.Step();
        Host.Release(key);
        Host.Step();
    }

    static void Say(string what)
    {
        var items = SaveFile.currentFile.inventory.Select(i => i.name + " " + i.count);
        Console.WriteLine();
        Console.WriteLine("== " + what + "  (inventory: " + string.Join(", ", items) + ")");
    }
}
