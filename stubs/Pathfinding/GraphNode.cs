// Stand-in for the A* Pathfinding Project's graph nodes and Int3 (not its code). Int3 holds whole world units here; the
// project's own additions to the nodes are kept as in its copy of A*: the island area a node lies in (-1 outside all).
using UnityEngine;

namespace Pathfinding
{
    public abstract class GraphNode
    {
        public Int3 position;
        public uint Tag;
        public bool Walkable = true;
        public int area = -1;

        public int NodeIndex { get; internal set; }
    }

    public class GridNode : GraphNode
    {
        public int NodeInGridIndex { get; internal set; }
    }

    public struct Int3
    {
        public int x;
        public int y;
        public int z;

        public Int3(int _x, int _y, int _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static explicit operator Vector3(Int3 _p)
        {
            return new Vector3(_p.x, _p.y, _p.z);
        }

        public static explicit operator Int3(Vector3 _p)
        {
            return new Int3(Mathf.RoundToInt(_p.x), Mathf.RoundToInt(_p.y), Mathf.RoundToInt(_p.z));
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }
}
