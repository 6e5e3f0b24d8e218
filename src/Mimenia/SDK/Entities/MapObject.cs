using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity's view on the map's grid: it stands on whole cells, takes the nodes under it (units walk round them) and
    ///     keeps a ring of safety nodes round them.
    /// </summary>
    public class MapObject : MonoBehaviour
    {
        public enum Type
        {
            Normal
        }

        private static readonly Dictionary<GraphNode, MapObject> owners = new Dictionary<GraphNode, MapObject>();

        /// <summary>Every entity of a loaded profile stands on the map</summary>
        public static event Action OnAllCollidersActivated;

        public ComponentMapObjectData data;

        private readonly List<GraphNode> nodes = new List<GraphNode>();
        public List<GraphNode> SafetyNodes = new List<GraphNode>();

        public BoxCollider Collider
        {
            get { return GetComponent<BoxCollider>(); }
        }

        public Vector3 MapSize
        {
            get { return data != null ? data.MapSize : Collider.size; }
        }

        public Bounds BoundingBox
        {
            get { return new Bounds(transform.position, MapSize); }
        }

        public IEnumerable<GraphNode> Nodes
        {
            get { return nodes; }
        }

        public void OnTap()
        {
            if (data != null)
            {
                data.OnObjectSelect();
            }
        }

        /// <summary>The point nearest to the position at which the object stands on whole cells</summary>
        public Vector3 Snap(Vector3 _position)
        {
            return new Vector3(SnapAxis(_position.x, MapSize.x), 0f, SnapAxis(_position.z, MapSize.z));
        }

        private static float SnapAxis(float _value, float _size)
        {
            return Mathf.RoundToInt(_size) % 2 == 0 ? Mathf.Floor(_value) + 0.5f : Mathf.Round(_value);
        }

        /// <summary>Whether the object fits at the snapped position: every cell under it on the grid, taken by no other object and in no locked area</summary>
        public bool CanPlace(Vector3 _position)
        {
            var _grid = AstarPath.active.astarData.gridGraph;
            _position = Snap(_position);
            var _nodes = _grid.GetNodesInArea(new Bounds(_position, MapSize));
            if (_nodes.Count != Mathf.Max(1, Mathf.RoundToInt(MapSize.x)) * Mathf.Max(1, Mathf.RoundToInt(MapSize.z)))
            {
                return false;
            }
            foreach (var _node in _nodes)
            {
                MapObject _owner;
                if ((owners.TryGetValue(_node, out _owner) && _owner != this) || (_node.area != -1 && !AreaManager.GetUnlocked(_node.area)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Puts the object at the snapped position and takes the nodes under it</summary>
        public void Place(Vector3 _position)
        {
            Release();
            transform.position = Snap(_position);
            var _grid = AstarPath.active.astarData.gridGraph;
            nodes.AddRange(_grid.GetNodesInArea(BoundingBox));
            foreach (var _node in nodes)
            {
                owners[_node] = this;
                _node.Walkable = false;
            }
            SafetyNodes.AddRange(_grid.GetNodesInArea(new Bounds(transform.position, MapSize + new Vector3(2f, 0f, 2f))));
        }

        /// <summary>Gives back the nodes the object took</summary>
        public void Release()
        {
            foreach (var _node in nodes)
            {
                MapObject _owner;
                if (owners.TryGetValue(_node, out _owner) && _owner == this)
                {
                    owners.Remove(_node);
                    _node.Walkable = true;
                }
            }
            nodes.Clear();
            SafetyNodes.Clear();
        }

        internal static MapObject At(GraphNode _node)
        {
            MapObject _owner;
            return _node != null && owners.TryGetValue(_node, out _owner) && _owner ? _owner : null;
        }

        internal static MapObject AtSafety(GraphNode _node)
        {
            foreach (var _owner in owners.Values)
            {
                if (_owner && _owner.SafetyNodes.Contains(_node))
                {
                    return _owner;
                }
            }
            return null;
        }

        internal static void AllCollidersActivated()
        {
            if (OnAllCollidersActivated != null)
            {
                OnAllCollidersActivated();
            }
        }

        private void OnDestroy()
        {
            Release();
        }
    }
}
