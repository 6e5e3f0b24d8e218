/*
 * Marks this entity's map data on init as a normal, non-draggable map object and gives tourists
 * somewhere to go: a random XZ offset around its view position, scaled by MapSize, or a random
 * point inside its map area.
 */
using Mimenia.SDK.Entities;
using UnityEngine;

public class EntityTradeZone : EntityBase, ITouristSpot
{
    private ComponentMapObjectData map;

    protected override void Init()
    {
        base.Init();

        map = GetData<ComponentMapObjectData>();
        if (map != null)
        {
            map.ObjectType = MapObject.Type.Normal;
            map.IsDraggable = false;
            
            // Priority Fix
            map.IsClickableSet(this, false, 100);
        }
    }

    public Vector3 GetTargetPosition()
    {
        return ViewObjectPosition + Extensions.RandomXZ(map.MapSize, -0.25f, 0.25f);
    }

    public Vector3 GetTargetNearPosition()
    {
        return map.RandomInsidePosition();
    }
}
