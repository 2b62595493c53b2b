using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Posts notifications by name: each observer of a name has its method of that name called with the
/// notification; an observer without one is passed over.
/// </summary>
public class NotificationManager
{
    private static NotificationManager defaultManager;

    private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationManager DefaultManager()
    {
        if (defaultManager == null)
        {
            defaultManager = new NotificationManager();
        }
        return defaultManager;
    }

    public void AddObserver(string name, Component observer)
    {
        if (!observers.ContainsKey(name))
        {
            observers.Add(name, new List<Component>());
        }
        observers[name].Add(observer);
    }

    public void PostNotification(string name, object sender, string message = null)
    {
        if (!observers.ContainsKey(name))
        {
            return;
        }
        Notification notification = new Notification(name, sender, message);
        // A copy, so a handler may post or observe in turn.
        foreach (Component observer in observers[name].ToArray())
        {
            MethodInfo method = observer.GetType().GetMethod(name, new[] { typeof(Notification) });
            method?.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, new object[] { notification }, null);
        }
    }

    public void RemoveObservers()
    {
        observers.Clear();
    }
}
