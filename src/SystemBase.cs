using UnityEngine;

/// <summary>
/// Base of the scene's systems; SystemPool calls Initiate once the scene is built.
/// </summary>
public class SystemBase : MonoBehaviour
{
    public virtual void Initiate()
    {
    }
}
