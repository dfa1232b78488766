using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test scene as the host would: built, loaded, frames stepped, keys pressed.
/// </summary>
public static class Play
{
    static Play()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    }

    /// <summary>
    /// Loads a scene of the basics and what build adds, from a new save, and runs its first frame.
    /// </summary>
    public static Coinman Scene(Action build, float x = 0, float y = 0)
    {
        File.Delete(Path.Combine(Application.persistentDataPath, "save.json"));
        SaveFile.currentFile = new SaveFile();
        Extras.WLAMODE = false;
        Host.AddScene("Test", () => { World.Basics(x, y); build(); });
        SceneManager.LoadScene("Test");
        Host.Step();
        return Extras.Man();
    }

    /// <summary>
    /// Saves, then dies, which loads that save and the scene again.
    /// </summary>
    public static Coinman Reload()
    {
        SaveFile.Save(SaveFile.currentFile);
        Extras.Man().DieInstantly();
        Host.Step();
        return Extras.Man();
    }

    public static void Tap(KeyCode key)
    {
        Host.Press(key);
        Host.Step();
        Host.Release(key);
        Host.Step();
    }

    public static void Seconds(float seconds) => Host.Step((int)(seconds * 60) + 1);

    /// <summary>
    /// Puts the player above the object and lets it land on it, as a new contact.
    /// </summary>
    public static void Stomp(Coinman man, GameObject target, float height = 2)
    {
        man.transform.position = target.transform.position + new Vector3(0, height);
        Host.Untouch(man.gameObject, target);
        Host.Touch(man.gameObject, target);
    }
}
