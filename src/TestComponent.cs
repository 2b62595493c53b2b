using UnityEngine;

/// <summary>
/// A marker that TestSystem picks entities up by.
/// </summary>
public class TestComponent : MonoBehaviour
{
}
