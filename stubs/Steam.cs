// Stand-in for the Steam client: records each achievement unlock and prints it; no store is behind it.
using System;
using System.Collections.Generic;

public static class Steam
{
    public static List<string> unlocked = new List<string>();

    public static void UnlockAchivement(string name)
    {
        unlocked.Add(name);
        Console.WriteLine("Steam achievement unlocked: " + name);
    }
}
