/*
 * Collects every entity that has a UiMenuPanelComponent into panels. It then registers this system
 * for the group-select, group-selected, level-selected and panel-change notifications.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSystem : SystemBase
{
    public List<EntityBase> panels;

    public BlockSystem()
    {
    }

    public override void Initiate()
    {
        panels = EntityMatcher.AllOfComponents(new List<System.Type>() { typeof(UiMenuPanelComponent) });

        NotificationManager.DefaultManager().AddObserver("OnGroupSelect", this);
        NotificationManager.DefaultManager().AddObserver("OnGroupSelected", this);
        NotificationManager.DefaultManager().AddObserver("OnLevelSelected", this);
        NotificationManager.DefaultManager().AddObserver("OnChangePanel", this);
    }
}
