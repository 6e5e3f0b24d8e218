using Pathfinding;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The game's additions to the grid nodes: the map object standing on a node or keeping it safe, and its neighbours.
    /// </summary>
    public static class _GraphNodeHelper
    {
        extension(GraphNode _node)
        {
            public MapObject mapObject
            {
                get { return MapObject.At(_node); }
            }

            public MapObject GetMapObjectBySafetyNode()
            {
                return MapObject.AtSafety(_node);
            }

            public GraphNode GetNeighboor(Direction _direction)
            {
                var _grid = AstarPath.active.astarData.gridGraph;
                return _grid.GetNeighbour((GridNode)_node, _direction == Direction.UP ? 0 : _direction == Direction.LEFT ? 1 : _direction == Direction.DOWN ? 2 : 3);
            }
        }
    }
}
