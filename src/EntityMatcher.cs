using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks entities from the scene's EntityPool by the components they hold.
/// </summary>
public class EntityMatcher
{
    public static List<EntityBase> AllOfComponents(List<System.Type> types)
    {
        return Pool().entities.FindAll(entity => types.TrueForAll(entity.HasComponent));
    }

    public static List<EntityBase> AnyOfComponents(List<System.Type> types)
    {
        return Pool().entities.FindAll(entity => types.Exists(entity.HasComponent));
    }

    private static EntityPool Pool()
    {
        return GameObject.Find("EntityPool").GetComponent<EntityPool>();
    }
}
