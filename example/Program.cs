using System;
using System.Collections.Generic;

/// <summary>
/// Starts the game at the menu and passes on the player's commands, one a line, from standard
/// input. Options: --save FOLDER (the save data, default "save"), --id IDENTIFIER.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string save = "save", id = "com.example.puzzle";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save")
            {
                save = args[i + 1];
            }
            else if (args[i] == "--id")
            {
                id = args[i + 1];
            }
        }
        Host host = new Host(save, id);
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                host.Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException)
            {
                Console.WriteLine(e.Message);
            }
        }
        if (!host.quit)
        {
            host.Run("quit");
        }
    }
}
