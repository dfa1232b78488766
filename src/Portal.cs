/*
 * A teleporter that works only once "portalpass" is owned, and is drawn half transparent until
 * then. Entering it hides the player, waits one second, then moves both the player and the camera
 * to tPos. For a non-default area it also records the new area, and it changes the music only when
 * the area differs from the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : Super
{
    [SerializeField] Vector2 tPos;
    public string area = "default";
    /// <summary>
    /// This field is static, so a teleport in progress through any portal blocks every other portal
    /// until it finishes.
    /// </summary>
    [SerializeField] public static bool teleporting = false;
    Cam cam;
    Coinman man;


    void Start()
    {
        PosZ = 6;
        cam = Camera.main.GetComponent<Cam>();
        man = Extras.Man();
        puffermation.Current = "flash";
    }

    private void OnTriggerEnter2D(Collider2D collidy)
    {
        if (collidy.CompareTag("Player") && !teleporting && SaveFile.currentFile.InventoryHas("portalpass"))
        {
            StartCoroutine(Teleport(tPos));
        }
    }

    public IEnumerator Teleport(Vector2 pos)
    {
        if (teleporting)
        {
            yield break;
        }
        teleporting = true;
        Extras.Disable(man.gameObject);
        puffermation.Current = "squish";
        yield return new WaitForSeconds(1);
        puffermation.Current = "flash";
        // The camera is moved together with the player so it does not have to pan across the
        // distance travelled.
        man.transform.position = pos;
        cam.transform.position = pos;
        Extras.Enable(man.gameObject);
        teleporting = false;
        if (area != "default")
        {
            string prior = Extras.Data().area;
            Extras.Data().area = area;
            if (prior != area)
            {
                Extras.Sounds().SetBackgroundTrack(area);
            }
        }
    }

    void Update()
    {
        if (SaveFile.currentFile.InventoryHas("portalpass"))
        {
            Alpha = 1;
        } else
        {
            Alpha = 0.5f;
        }
    }
}
