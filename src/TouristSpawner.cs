using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
///     Brings tourists to the island: each arrival of the centre's transport places new tourists (the entry of the centre's
///     value "tourist") on free cells round the centre, as many as it brings while the centre has room. Off while a
///     tutorial turns it off.
/// </summary>
public class TouristSpawner : MonoBehaviour
{
    public static TouristSpawner Instance { get; private set; }

    public bool IsEnabled { get; set; } = true;

    private void Awake()
    {
        Instance = this;
    }

    public void Spawn(EntityTouristController _centre)
    {
        var _kind = _centre.EntityData.GetValue<EntityData>("tourist", null);
        var _count = Mathf.Min(_centre.SpawnCount.Value, _centre.Capacity.Value - _centre.Player.Entities.GetEntities<EntityTourist>().Count);
        var _grid = AstarPath.active.astarData.gridGraph;
        var _origin = _centre.ViewObjectPosition;
        for (int _x = -2; _x <= 2 && IsEnabled && _count > 0; _x++)
        {
            for (int _z = -2; _z <= 2 && _count > 0; _z++)
            {
                var _cell = new Vector3(Mathf.Floor(_origin.x) + _x, 0f, Mathf.Floor(_origin.z) + _z);
                var _node = _grid.GetNearest(_cell);
                if (_node != null && _node.Walkable && _node.mapObject == null && (Vector3)_node.position == _cell)
                {
                    EntityBase.Create(_kind, _cell).ViewObjectCreate();
                    _count--;
                }
            }
        }
    }
}
