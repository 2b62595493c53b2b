/*
 * Collects every entity that carries a BoundaryComponent into boundaries when the system
 * initiates.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoundarySystem : SystemBase
{
    public List<EntityBase> boundaries;

    public BoundarySystem()
    {
    }

    public override void Initiate()
    {
        boundaries = EntityMatcher.AllOfComponents(new List<System.Type>() { typeof(BoundaryComponent)});
    }
}
