using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the menu, then runs one typed command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Commands.Run("load menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var shown = Commands.Run(line);
            if (shown != null) Console.WriteLine(shown);
        }
    }
}
