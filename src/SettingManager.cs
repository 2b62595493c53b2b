using System.Collections.Generic;

/// <summary>
/// The player's settings: what was saved, else ManagersSetup's defaults.
/// </summary>
public class SettingManager
{
    private static SettingManager defaultManager;
    private const string fileName = "settings.txt";

    public Dictionary<string, string> settings;

    public SettingManager()
    {
        settings = SaveFile.Load(fileName, value => value) ?? new ManagersSetup().GetDefaultSettings();
    }

    public static SettingManager DefaultManager()
    {
        if (defaultManager == null)
        {
            defaultManager = new SettingManager();
        }
        return defaultManager;
    }

    /// <summary>
    /// A key that is there already is an error, so callers remove it first.
    /// </summary>
    public void AddSettings(string key, string value)
    {
        settings.Add(key, value);
    }

    public void RemoveSetting(string key)
    {
        settings.Remove(key);
    }

    public string GetSetting(string key)
    {
        return settings[key];
    }

    public void UpdateSetting(string key, string value)
    {
        settings[key] = value;
    }

    public void SaveSettings()
    {
        SaveFile.Save(fileName, settings);
    }
}
