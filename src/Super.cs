using UnityEngine;

/// <summary>
/// Base of every script: short names for the object's transform, body, collider, renderer and
/// animations, and its flag in the current save.
/// </summary>
public class Super : MonoBehaviour
{
    private string saveKey;

    public float PosX
    {
        get => transform.position.x;
        set => transform.position = new Vector3(value, PosY, PosZ);
    }

    public float PosY
    {
        get => transform.position.y;
        set => transform.position = new Vector3(PosX, value, PosZ);
    }

    public float PosZ
    {
        get => transform.position.z;
        set => transform.position = new Vector3(PosX, PosY, value);
    }

    public float VelX
    {
        get => Rigidy.velocity.x;
        set => Rigidy.velocity = new Vector2(value, VelY);
    }

    public float VelY
    {
        get => Rigidy.velocity.y;
        set => Rigidy.velocity = new Vector2(VelX, value);
    }

    /// <summary>
    /// Degrees about z.
    /// </summary>
    public float Rotation
    {
        get => transform.rotation.eulerAngles.z;
        set => transform.rotation = Quaternion.Euler(0, 0, value);
    }

    public bool FlipX
    {
        get => Rendy.flipX;
        set => Rendy.flipX = value;
    }

    public float ScaleX
    {
        get => transform.localScale.x;
        set => transform.localScale = new Vector3(value, ScaleY, transform.localScale.z);
    }

    public float ScaleY
    {
        get => transform.localScale.y;
        set => transform.localScale = new Vector3(ScaleX, value, transform.localScale.z);
    }

    public float Alpha
    {
        get => Rendy.color.a;
        set => Rendy.color = new Color(Rendy.color.r, Rendy.color.g, Rendy.color.b, value);
    }

    public Rigidbody2D Rigidy => GetComponent<Rigidbody2D>();
    public Collider2D Collidy => GetComponent<Collider2D>();
    public SpriteRenderer Rendy => GetComponent<SpriteRenderer>();
    public Puffermation puffermation => GetComponent<Puffermation>();

    /// <summary>
    /// Whether this object is done (collected, beaten, pressed) in the current save. It is kept
    /// under the object's name and the position it was first asked at, which is the same each
    /// time the scene is built.
    /// </summary>
    public bool ActionDone
    {
        get => SaveFile.currentFile.done.Contains(SaveKey());
        set
        {
            SaveFile.currentFile.done.Remove(SaveKey());
            if (value)
                SaveFile.currentFile.done.Add(SaveKey());
        }
    }

    private string SaveKey()
    {
        if (saveKey == null)
            saveKey = gameObject.name + " " + transform.position;
        return saveKey;
    }

    /// <summary>
    /// Shows this object's drops; an object without a Drop drops nothing. Each drop's save key is
    /// fixed where the scene put it, before it is scattered.
    /// </summary>
    public void Drop()
    {
        var drop = GetComponent<Drop>();
        if (drop == null)
            return;
        foreach (var item in drop.drops)
            item.GetComponent<Super>()?.SaveKey();
        drop.DropItems();
    }

    /// <summary>
    /// Scatters copies of this object's drops.
    /// </summary>
    public void DropInst()
    {
        GetComponent<Drop>()?.DropItemsIns();
    }

    public Sprite CurrentSprite()
    {
        return Rendy.sprite;
    }
}
