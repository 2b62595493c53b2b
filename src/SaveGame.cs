using UnityEngine;

/// <summary>
/// Empty type; GetDefaultSaveGames returns an empty list of these.
/// </summary>
public class SaveGame
{
    public SaveGame()
    {
    }
}
