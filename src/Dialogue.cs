using System.Collections;
using UnityEngine;

/// <summary>
/// The text box for talks and the shop line.
/// </summary>
public class Dialogue : MonoBehaviour
{
    public static Dialogue talky;
    public TextMesh box;
    public TextMesh shopLine;

    private void Awake()
    {
        talky = this;
    }

    /// <summary>
    /// Shows each line until Space is pressed after it appeared, then clears the box.
    /// </summary>
    public IEnumerator Box(string[] lines)
    {
        foreach (var line in lines)
        {
            box.text = line;
            do
            {
                yield return null;
            } while (!Input.GetKeyDown(KeyCode.Space));
        }
        box.text = "";
    }

    public void ShopItem(string text)
    {
        shopLine.text = text;
    }
}
