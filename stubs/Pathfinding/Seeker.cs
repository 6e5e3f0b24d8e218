// Stand-in for the A* Pathfinding Project's Seeker (not its code): it finds the path at once, with A* over the straight
// neighbours of the grid graph's walkable nodes, from the walkable node nearest the start to the one nearest the end, and
// hands it to the callback; the path is empty when no way leads there.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        readonly List<MonoModifier> modifiers = new List<MonoModifier>();

        public void RegisterModifier(MonoModifier modifier)
        {
            modifiers.Add(modifier);
        }

        // The start point, the nodes after the first, and the end point in place of the last node when it lies on that node.
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            var graph = AstarPath.active.astarData.gridGraph;
            var path = new Path();
            GridNode from = Nearest(graph, start), to = Nearest(graph, end);
            var nodes = from != null && to != null ? Search(graph, from, to) : null;
            if (nodes != null)
            {
                path.vectorPath.Add(start);
                for (int i = nodes.Count == 1 ? 0 : 1; i < nodes.Count; i++)
                    path.vectorPath.Add((Vector3)nodes[i].position);
                if (graph.GetNearest(end) == to)
                    path.vectorPath[path.vectorPath.Count - 1] = end;
            }
            foreach (var modifier in modifiers)
                modifier.Apply(path);
            if (callback != null)
                callback(path);
            return path;
        }

        // Paths are not pooled here: there is no claim to release.
        public void ReleaseClaimedPath()
        {
        }

        static GridNode Nearest(GridGraph graph, Vector3 point)
        {
            var nearest = graph.GetNearest(point);
            if (nearest == null || nearest.Walkable)
                return nearest;
            nearest = null;
            foreach (var node in graph.nodes)
                if (node.Walkable && (nearest == null || ((Vector3)node.position - point).sqrMagnitude < ((Vector3)nearest.position - point).sqrMagnitude))
                    nearest = node;
            return nearest;
        }

        static List<GridNode> Search(GridGraph graph, GridNode from, GridNode to)
        {
            var cost = new Dictionary<GridNode, int> { { from, 0 } };
            var came = new Dictionary<GridNode, GridNode>();
            var open = new PriorityQueue<GridNode, int>();
            open.Enqueue(from, 0);
            while (open.Count > 0)
            {
                var node = open.Dequeue();
                if (node == to)
                {
                    var nodes = new List<GridNode> { to };
                    while (came.TryGetValue(nodes[0], out node))
                        nodes.Insert(0, node);
                    return nodes;
                }
                for (int d = 0; d < 4; d++)
                {
                    var next = graph.GetNeighbour(node, d);
                    int c = cost[node] + 1, known;
                    if (next == null || !next.Walkable || (cost.TryGetValue(next, out known) && known <= c))
                        continue;
                    cost[next] = c;
                    came[next] = node;
                    open.Enqueue(next, c + Mathf.Abs(next.position.x - to.position.x) + Mathf.Abs(next.position.z - to.position.z));
                }
            }
            return null;
        }
    }
}
