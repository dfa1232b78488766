using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host.AddScene("Farm", () => World.Basics());
        SceneManager.LoadScene("Farm");
        Host.Step();
    }
}
