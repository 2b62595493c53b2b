using UnityEngine;

/// <summary>
/// Base of every entity; the matchers ask it which components its object holds.
/// </summary>
public class EntityBase : MonoBehaviour
{
    public bool HasComponent(System.Type type)
    {
        return GetComponent(type) != null;
    }
}
