using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named sprite animations of an object: Current loops one, RunOnce plays one through once.
/// </summary>
public class Puffermation : MonoBehaviour
{
    [System.Serializable]
    public class Anim
    {
        public string name;
        public Sprite[] frames;
        public float fps = 12;
    }

    public List<Anim> anims = new List<Anim>();
    private string current = "none";
    private float time;

    /// <summary>
    /// The looping animation; "none" or a name the object lacks stops it.
    /// </summary>
    public string Current
    {
        get => current;
        set
        {
            if (value != current)
            {
                current = value;
                time = 0;
            }
        }
    }

    private void Update()
    {
        Anim anim = anims.Find(a => a.name == current);
        if (anim != null && anim.frames.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = anim.frames[(int)(time * anim.fps) % anim.frames.Length];
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Plays the animation once; one the object lacks ends at once.
    /// </summary>
    public IEnumerator RunOnce(string name)
    {
        Anim anim = anims.Find(a => a.name == name);
        if (anim == null)
        {
            yield break;
        }

        foreach (var frame in anim.frames)
        {
            GetComponent<SpriteRenderer>().sprite = frame;
            yield return new WaitForSeconds(1 / anim.fps);
        }
    }
}
