using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: sets the save folder (first argument, else ./save), loads SplashScene and reads the
/// player's commands, one a line, from standard input (see Host).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(Path.GetFullPath(args.Length > 0 ? args[0] : "save"));
        string line;
        while ((line = Console.ReadLine()) != null)
            Host.Run(line, Console.Out);
    }
}
