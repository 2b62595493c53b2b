/*
 * Builds the default data for the managers: achievement flags for 12 groups of 12 levels, empty
 * key bindings, unlocks and saves, two sound settings, and soundtracks loaded from Resources.
 * Achievement keys use the group letter and the level number, which matches the keys that the game
 * scene builds from its settings indices. Soundtrack loading is asynchronous and fills a shared
 * list after the method returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagersSetup : MonoBehaviour
{
    // private
    private List<AudioClip> resultAudio = new List<AudioClip>();

    public Dictionary<string, int> GetDefaultAchievements()
    {
        Dictionary<string, int> result = new Dictionary<string, int>();

        // Letters A through L give 144 clear-level keys, all starting at 0.
        for (char letter = 'A'; letter <= 'L'; letter++) // group
        {
            for (int level = 1; level <= 12; level++) // level
            {
                result.Add("clear-level-" + letter + "-" + level, 0);
            }
        }

        for (char letter = 'A'; letter <= 'L'; letter++) // group
        {
            for (int level = 1; level <= 12; level++) // level
            {
                // Only level 1 of each group starts unlocked, with access value 1.
                if (level == 1)
                {
                    result.Add("access-level-" + letter + "-" + level, 1);
                }
                else
                {
                    result.Add("access-level-" + letter + "-" + level, 0);
                }
            }
        }

        return result;
    }

    public Dictionary<string, KeyCode> GetDefaultKeyBindings()
    {
        Dictionary<string, KeyCode> result = new Dictionary<string, KeyCode>();

        return result;
    }

    /// <summary>
    /// Returns resultAudio while the loads are still running; the list starts empty and gains clips
    /// as each coroutine finishes, in the order the loads complete.
    /// </summary>
    public List<AudioClip> GetDefaultSoundtracks()
    {
        // loads the files, asynchronously
        StartCoroutine(LoadAudio("Audios/Scenes/" + "Soundtrack1"));
        StartCoroutine(LoadAudio("Audios/Scenes/" + "Soundtrack2"));
        StartCoroutine(LoadAudio("Audios/Scenes/" + "Soundtrack3"));

        return resultAudio;
    }

    IEnumerator LoadAudio(string path)
    {
        ResourceRequest request = Resources.LoadAsync<AudioClip>(path);
        yield return request;
        // A path that does not load an AudioClip adds null to the list.
        resultAudio.Add(request.asset as AudioClip);
    }

    public Dictionary<string, int> GetDefaultPlayerUnlocks()
    {
        Dictionary<string, int> result = new Dictionary<string, int>();

        return result;
    }

    public List<SaveGame> GetDefaultSaveGames()
    {
        List<SaveGame> result = new List<SaveGame>();

        return result;
    }

    public Dictionary<string, string> GetDefaultSettings()
    {
        Dictionary<string, string> result = new Dictionary<string, string>();

        result.Add("soundtracks-play", "true");
        // Read as the exact string true by the game scene's sound methods.
        result.Add("soundeffects-play", "true");

        return result;
    }
}
