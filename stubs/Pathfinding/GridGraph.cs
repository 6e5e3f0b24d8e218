// Stand-in for the A* Pathfinding Project's GridGraph (not its code): width x depth nodes one unit apart on the XZ plane,
// at whole coordinates round the center, with the four straight neighbours of a node at neighbourOffsets 0-3 (-z, +x, +z, -x).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GridGraph
    {
        public int width;
        public int depth;
        public Vector3 center;
        public GridNode[] nodes;
        public int[] neighbourOffsets = new int[4];

        int originX;
        int originZ;

        public void Scan()
        {
            originX = Mathf.RoundToInt(center.x) - width / 2;
            originZ = Mathf.RoundToInt(center.z) - depth / 2;
            neighbourOffsets = new[] { -width, 1, width, -1 };
            nodes = new GridNode[width * depth];
            for (int z = 0; z < depth; z++)
                for (int x = 0; x < width; x++)
                {
                    int i = z * width + x;
                    nodes[i] = new GridNode { position = new Int3(originX + x, 0, originZ + z), NodeIndex = i, NodeInGridIndex = i };
                }
        }

        /// <summary>The nodes whose centers lie in the bounds on the XZ plane, edges included.</summary>
        public List<GraphNode> GetNodesInArea(Bounds _bounds)
        {
            var result = new List<GraphNode>();
            int x0 = Mathf.Max(0, Mathf.CeilToInt(_bounds.min.x - 0.001f) - originX), x1 = Mathf.Min(width - 1, Mathf.FloorToInt(_bounds.max.x + 0.001f) - originX);
            int z0 = Mathf.Max(0, Mathf.CeilToInt(_bounds.min.z - 0.001f) - originZ), z1 = Mathf.Min(depth - 1, Mathf.FloorToInt(_bounds.max.z + 0.001f) - originZ);
            for (int z = z0; z <= z1; z++)
                for (int x = x0; x <= x1; x++)
                    result.Add(nodes[z * width + x]);
            return result;
        }

        /// <summary>The node nearest to the point, or null when it lies off the grid.</summary>
        public GridNode GetNearest(Vector3 _position)
        {
            int x = Mathf.RoundToInt(_position.x) - originX, z = Mathf.RoundToInt(_position.z) - originZ;
            return x >= 0 && x < width && z >= 0 && z < depth ? nodes[z * width + x] : null;
        }

        /// <summary>The straight neighbour of the node at one of neighbourOffsets 0-3, or null at the edge.</summary>
        public GridNode GetNeighbour(GridNode _node, int _direction)
        {
            int x = _node.NodeInGridIndex % width, z = _node.NodeInGridIndex / width;
            switch (_direction)
            {
                case 0: return z > 0 ? nodes[_node.NodeInGridIndex - width] : null;
                case 1: return x < width - 1 ? nodes[_node.NodeInGridIndex + 1] : null;
                case 2: return z < depth - 1 ? nodes[_node.NodeInGridIndex + width] : null;
                default: return x > 0 ? nodes[_node.NodeInGridIndex - 1] : null;
            }
        }
    }
}
