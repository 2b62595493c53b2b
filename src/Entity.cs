/*
 * Concrete EntityBase subclass that adds no members of its own.
 */
using UnityEngine;

public class Entity : EntityBase
{
    public Entity()
    {
    }
}
