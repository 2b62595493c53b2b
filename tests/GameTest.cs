using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh save folder with the managers made anew and the printed output
/// caught, and plays the example's scenes as a user would.
/// </summary>
public abstract class GameTest
{
    protected StringWriter output = new StringWriter();

    protected GameTest()
    {
        NextRun();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.quitting = false;
        Console.SetOut(output);
        Scenes.Register();
    }

    /// <summary>
    /// As on the program's next run: the last scene is left, and the managers are made anew from
    /// what was saved.
    /// </summary>
    protected static void NextRun()
    {
        UnityEngine.SceneManagement.SceneManager.builders["Empty"] = () => { };
        Load("Empty");
        foreach (Type manager in new[] { typeof(SettingManager), typeof(AchievementManager), typeof(NotificationManager) })
        {
            manager.GetField("defaultManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    protected static void Load(string scene)
    {
        SceneManager.SwitchScene(scene);
        Engine.Step();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Opens the level, then goes from the main menu into it; the game scene is built but not yet
    /// started.
    /// </summary>
    protected static void Play(int group, int level)
    {
        AchievementManager.DefaultManager().AddAchievement("access-level-" + (char)('A' + group) + "-" + level, 1);
        Load("MainMenuScene");
        Run("click Play", "wait 1", "click " + group, "wait 1", "click " + level);
    }

    /// <summary>
    /// Opens level 1 of the group, then puts the given blocks (x, y, z, value) in place of the
    /// level's before the board starts.
    /// </summary>
    protected static void Board(int group, params int[][] cells)
    {
        Play(group, 1);
        foreach (GameObject block in GameObject.FindGameObjectsWithTag("Block"))
        {
            block.SetActive(false);
        }
        foreach (int[] cell in cells)
        {
            GameObject block = GameObject.CreatePrimitive(PrimitiveType.Cube);
            block.tag = "Block";
            block.transform.position = new Vector3(cell[0], cell[1], cell[2]);
            block.AddComponent<BlockComponent>().value = cell[3];
            block.GetComponent<BlockComponent>().moveable = cell[3] != 6;
        }
        Engine.Step();
    }

    protected static BlockComponent[] Blocks()
    {
        return GameObject.FindGameObjectsWithTag("Block").Select(block => block.GetComponent<BlockComponent>()).ToArray();
    }

    protected static Vector3 At(int value)
    {
        return Blocks().Single(block => block.value == value).transform.position;
    }

    protected static GameSceneCheat Game()
    {
        return GameObject.Find("Board").GetComponent<GameSceneCheat>();
    }

    protected static string Setting(string key)
    {
        SettingManager.DefaultManager().settings.TryGetValue(key, out string value);
        return value;
    }

    protected static int Achievement(string key)
    {
        return AchievementManager.DefaultManager().achievements[key];
    }

    protected static string Shown(string name)
    {
        return GameObject.Find(name).GetComponentsInChildren<UnityEngine.UI.Text>()[0].text;
    }
}
