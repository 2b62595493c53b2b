using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's entities: those placed under it in the scene, inactive ones included, and
/// those added at run time.
/// </summary>
public class EntityPool : MonoBehaviour
{
    public List<EntityBase> entities = new List<EntityBase>();

    void Awake()
    {
        entities.AddRange(GetComponentsInChildren<EntityBase>(true));
    }

    /// <summary>
    /// With asChild the entity's object is placed under the pool, as the scene's own entities are.
    /// </summary>
    public void Add(EntityBase entity, bool asChild)
    {
        entities.Add(entity);
        if (asChild)
        {
            entity.transform.parent = transform;
        }
    }
}
