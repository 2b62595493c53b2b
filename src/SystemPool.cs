using UnityEngine;

/// <summary>
/// Initiates each system on its object. Start comes after every Awake, so the director has built
/// the scene by then.
/// </summary>
public class SystemPool : MonoBehaviour
{
    void Start()
    {
        foreach (SystemBase system in GetComponents<SystemBase>())
        {
            system.Initiate();
        }
    }
}
