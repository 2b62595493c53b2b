/*
 * Collects the entities that carry either test component, registers for the mouse-over
 * notification, and then posts that same notification itself. The handler only writes a debug log
 * line.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSystem : SystemBase
{
    public List<EntityBase> entities;

    public TestSystem()
    {
    }

    public override void Initiate()
    {
        entities = EntityMatcher.AnyOfComponents(new List<System.Type>() { typeof(TestComponent), typeof(TestTwoComponent) });

        NotificationManager.DefaultManager().AddObserver("OnMouseOverInteractableModule", this);

        NotificationManager.DefaultManager().PostNotification("OnMouseOverInteractableModule", this);
    }

    public void OnMouseOverInteractableModule(Notification notification)
    {
        Debug.Log("testing");
    }
}
