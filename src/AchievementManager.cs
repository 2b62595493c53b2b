/*
 * Holds achievement values as a table of ints. The table is loaded from achievements.txt, or taken
 * from ManagersSetup's defaults when no such file exists. DefaultManager makes one shared instance
 * on first use. SaveAchievements writes the whole table back.
 */
using System.Collections.Generic;

/// <summary>
/// The player's progress: what was saved, else ManagersSetup's defaults.
/// </summary>
public class AchievementManager
{
    private static AchievementManager defaultManager;
    private const string fileName = "achievements.txt";

    public Dictionary<string, int> achievements;

    public AchievementManager()
    {
        achievements = SaveFile.Load(fileName, int.Parse) ?? new ManagersSetup().GetDefaultAchievements();
    }

    public static AchievementManager DefaultManager()
    {
        if (defaultManager == null)
        {
            defaultManager = new AchievementManager();
        }
        return defaultManager;
    }

    public void AddAchievement(string key, int value)
    {
        // The indexer either adds the key or overwrites its value.
        achievements[key] = value;
    }

    public void SaveAchievements()
    {
        SaveFile.Save(fileName, achievements);
    }
}
