using System;
using UnityEngine;

/// <summary>
/// Starts the app as a phone's engine would: loads Main, then turns each typed line into a tap.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "data");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() != string.Empty)
            {
                Host.Run(line);
            }
        }
        PlayerPrefs.Save();
    }
}
