using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps a saved table as "key=value" lines in a file under Application.persistentDataPath.
/// </summary>
public static class SaveFile
{
    /// <summary>
    /// Null when nothing was saved under that name.
    /// </summary>
    public static Dictionary<string, T> Load<T>(string fileName, Func<string, T> parse)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => parse(pair[1]));
    }

    public static void Save<T>(string fileName, Dictionary<string, T> values)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, fileName), values.Select(pair => pair.Key + "=" + pair.Value));
    }
}
