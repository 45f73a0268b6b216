/*
 * Plays the game from typed commands, one a line (see README.md), and prints what the player
 * sees and hears. The save file and PlayerPrefs go to the folder named by SAVE_DIR, or else to
 * a folder in the user's application data.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        string dataPath = Environment.GetEnvironmentVariable("SAVE_DIR");
        if (string.IsNullOrEmpty(dataPath))
        {
            dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GridDungeon");
        }
        Runtime.Output += Host.Say;
        Runtime.Logged += line => Console.Error.WriteLine(line);
        Host.Start(dataPath);

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Host.Do(line))
            {
                Host.Say("? " + line);
            }
        }
        return 0;
    }
}
