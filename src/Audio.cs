using UnityEngine;

/// <summary>
/// The scene's sound effects and background music.
/// </summary>
public class Audio : MonoBehaviour
{
    public static Audio comp;
    public string CurrentTrack = "none";
    private AudioSource music;
    private AudioSource effects;

    private void Awake()
    {
        comp = this;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effects = gameObject.AddComponent<AudioSource>();
    }

    public void SoundEffect(string name)
    {
        effects.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }

    /// <summary>
    /// Loops the track of that name; "none" stops the music.
    /// </summary>
    public void SetBackgroundTrack(string name)
    {
        CurrentTrack = name;
        music.Stop();
        if (name != "none")
        {
            music.clip = Resources.Load<AudioClip>("Music/" + name);
            music.Play();
        }
    }
}
