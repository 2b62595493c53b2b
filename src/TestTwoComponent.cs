using UnityEngine;

/// <summary>
/// A second marker that TestSystem picks entities up by.
/// </summary>
public class TestTwoComponent : MonoBehaviour
{
}
