/*
 * Concrete EntityBase subclass that adds nothing beyond the base constructor.
 */
using UnityEngine;

public class EntityDefault : Mimenia.SDK.Entities.EntityBase
{
    public EntityDefault() : base()
    {
    }
}
