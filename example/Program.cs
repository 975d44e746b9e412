using System;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game on the Unity stand-in: `dotnet run --project example [data folder]`, then
/// commands on standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Application.persistentDataPath);
        string line;
        while (EditorApplication.isPlaying && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line, Console.Out);
            }
            catch (Exception e)
            {
                // A mistyped command is reported and the game goes on.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Builds the assets, loads the menu (scene 0) and runs its first frame.
    public static void Start(string dataPath)
    {
        Host.Reset();
        Application.persistentDataPath = dataPath;
        Scenes.Setup();
        SceneManager.LoadScene(0);
        Host.Step(Commands.frame);
    }
}
