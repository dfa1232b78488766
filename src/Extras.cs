using UnityEngine;

/// <summary>
/// Finders for the scene's single objects and helpers that act on any object.
/// </summary>
public static class Extras
{
    /// <summary>
    /// Hard mode: the bosses take more hits.
    /// </summary>
    public static bool WLAMODE;

    public static Coinman Man()
    {
        return GetInstance<Coinman>();
    }

    /// <summary>
    /// The player's body.
    /// </summary>
    public static GameObject Coin()
    {
        return Man().gameObject;
    }

    public static Audio Sounds()
    {
        return Audio.comp;
    }

    public static SaveFile Data()
    {
        return SaveFile.currentFile;
    }

    public static GotItemText GotItemText()
    {
        return GetInstance<GotItemText>();
    }

    public static SpaceText SpaceText()
    {
        return GetInstance<SpaceText>();
    }

    public static T GetInstance<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// True when upper stands on top of lower: above its upper half.
    /// </summary>
    public static bool Top(GameObject upper, GameObject lower)
    {
        return upper.transform.position.y > lower.transform.position.y + lower.transform.localScale.y / 2;
    }

    /// <summary>
    /// Hides go and takes it out of physics and contacts.
    /// </summary>
    public static void Disable(GameObject go)
    {
        SetOn(go, false);
    }

    public static void Enable(GameObject go)
    {
        SetOn(go, true);
    }

    private static void SetOn(GameObject go, bool on)
    {
        go.GetComponent<SpriteRenderer>().enabled = on;
        go.GetComponent<Collider2D>().enabled = on;
        go.GetComponent<Rigidbody2D>().simulated = on;
    }

    /// <summary>
    /// Gives go the sprite named name + variant.
    /// </summary>
    public static void AddMatTo(GameObject go, string name, string variant)
    {
        SetImage(go, Resources.Load<Sprite>(name + variant));
    }

    public static Sprite CurrentSprite(GameObject go)
    {
        return go.GetComponent<SpriteRenderer>().sprite;
    }

    public static void SetImage(GameObject go, Sprite sprite)
    {
        go.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
