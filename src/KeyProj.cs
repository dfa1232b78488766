/*
 * Moves a key projectile sideways each frame at speed units per second, to the right when r is
 * set, and destroys it after 30 units of travel. Its bad flag picks the animation. A bad key kills
 * the player it touches, while any other key sets the player's bossKey count to 1; either way the
 * key is destroyed.
 */
using UnityEngine;

public class KeyProj : Super
{

    public float speed = 7;

    public bool r = true;

    private float traveled;

    private bool g;

    public bool bad = true;

    private Puffermation mation;

    private void Start()
    {
        mation = GetComponent<Puffermation>();
    }

    private void OnTriggerEnter2D(Collider2D collidy)
    {
        if (collidy.CompareTag("Player"))
        {
            Extras.Sounds().SoundEffect("coin");
            if (bad)
            {
                collidy.GetComponent<Coinman>().Die();
            }
            else
            {
                SaveFile.currentFile.InventorySet("bossKey", 1);
            }
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (bad)
        {
            mation.Current = "bad";
        }
        else
        {
            mation.Current = "good";
        }

        float trans = 0;
        if (r)
        {
            trans = Time.deltaTime * speed;    
        }
        else
        {
            trans = -Time.deltaTime * speed;    
        }
        // traveled is signed, so both limits are checked. At speed 8 it covers 30 units in 3.75
        // seconds.
        traveled += trans;
        PosX += trans;
        if (traveled > 30 || traveled < -30)
        {
            Destroy(gameObject);
        }
    }
}
