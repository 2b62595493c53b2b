using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the soundtracks that ManagersSetup loads, one after another, while "soundtracks-play" is
/// "true", and stops when it is turned off.
/// </summary>
public class SoundtrackPlayer : MonoBehaviour
{
    private List<AudioClip> soundtracks;
    private int next;

    void Start()
    {
        soundtracks = GetComponent<ManagersSetup>().GetDefaultSoundtracks();
    }

    void Update()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (SettingManager.DefaultManager().GetSetting("soundtracks-play") != "true")
        {
            source.Stop();
        }
        else if (!source.isPlaying && soundtracks.Count > 0)
        {
            source.clip = soundtracks[next++ % soundtracks.Count];
            source.Play();
        }
    }
}
