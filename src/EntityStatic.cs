/*
 * Stops map entities from being dragged once they are initialised, and leaves them out of saving
 * while they stay near their default position.
 */
using UnityEngine;
using Mimenia.SDK.Entities;

public class EntityStatic : EntityBase
{
    protected ComponentMapObjectData Map;
    protected override void Init()
    {
        base.Init();

        Map = GetData<ComponentMapObjectData>();
        if(Map != null)
            Map.IsDraggable = false;
    }

    public override JsonObject Serialize()
    {
        Vector3? _defaultPosition = EntitiesController.GetDefaultPosition(ID);

        if(_defaultPosition != null)
            if((_defaultPosition.Value - ViewObjectPosition).sqrMagnitude < .05f)
                return null;

        return base.Serialize();
    }
}
