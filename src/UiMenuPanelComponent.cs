using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A menu panel and where it sits among the others: going to a child slides left, to the parent
/// right.
/// </summary>
public class UiMenuPanelComponent : MonoBehaviour
{
    public string identifier;
    public UiMenuPanelComponent parent;
    public List<UiMenuPanelComponent> children = new List<UiMenuPanelComponent>();
}
