using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player. Arrows move, Up jumps (again in the air while doubleJump is set), X uses the
/// equipped tool.
/// </summary>
public class Coinman : Super
{
    public float speed = 8f;
    public float jumpSpeed = 12f;
    public bool freezeX;
    public bool normJump;
    public bool doubleJump;
    public bool invincible;
    public bool r = true;
    public string equippedTool = "";
    /// <summary>
    /// Recent positions, one per physics step, newest last.
    /// </summary>
    public List<Vector2> oldPositions = new List<Vector2>();
    private GroundCheck feet;
    private bool dying;

    private void Start()
    {
        feet = GroundCheck.GetGroundCheck(gameObject, 1);
        equippedTool = SaveFile.currentFile.equippedTool;
        if (SaveFile.currentFile.hasCheckpoint)
        {
            transform.position = SaveFile.currentFile.checkpoint;
        }
    }

    private void FixedUpdate()
    {
        oldPositions.Add(transform.position);
        if (oldPositions.Count > 10)
        {
            oldPositions.RemoveAt(0);
        }

        // On the ground the air jump is what the save gives; stomps and springs set it themselves.
        if (feet.Grounded && VelY <= 0)
        {
            doubleJump = SaveFile.currentFile.InventoryHas("doubleJump");
        }
    }

    private void Update()
    {
        if (dying)
        {
            return;
        }

        if (freezeX)
        {
            VelX = 0;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            VelX = -speed;
            r = false;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            VelX = speed;
            r = true;
        }
        else
        {
            VelX = 0;
        }
        FlipX = !r;

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (feet.Grounded)
            {
                normJump = true;
                Jump(0);
            }
            else if (doubleJump)
            {
                doubleJump = false;
                normJump = true;
                Jump(0);
            }
        }

        // Letting go while rising cuts a normal jump short; bounces are not cut.
        if (Input.GetKeyUp(KeyCode.UpArrow) && normJump && VelY > 0)
        {
            VelY /= 2;
            normJump = false;
        }

        if (Input.GetKeyDown(KeyCode.X) && equippedTool == "flipper")
        {
            FlipperTool tool = Extras.GetInstance<FlipperTool>();
            tool.StartCoroutine(tool.Flip());
        }
    }

    public void Jump(float extra)
    {
        VelY = jumpSpeed + extra;
    }

    public void Die()
    {
        if (!dying)
        {
            dying = true;
            StartCoroutine(Dying());
        }
    }

    private IEnumerator Dying()
    {
        Rigidy.velocity = new Vector2(0, 0);
        Extras.Sounds().SoundEffect("die");
        yield return puffermation.RunOnce("die");
        DieInstantly();
    }

    /// <summary>
    /// Back to the last save: the file is loaded again and the scene is built anew.
    /// </summary>
    public void DieInstantly()
    {
        SaveFile.currentFile = SaveFile.Load();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
