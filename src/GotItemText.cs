using System.Collections;
using UnityEngine;

/// <summary>
/// Names what the player just got, for a few seconds.
/// </summary>
public class GotItemText : MonoBehaviour
{
    public void Display(string text)
    {
        StopAllCoroutines();
        StartCoroutine(Show(text));
    }

    private IEnumerator Show(string text)
    {
        GetComponent<TextMesh>().text = text;
        yield return new WaitForSeconds(3);
        GetComponent<TextMesh>().text = "";
    }
}
