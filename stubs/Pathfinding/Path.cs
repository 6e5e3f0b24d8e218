// Stand-in for the A* Pathfinding Project's Path and its callback (not its code): the points of a found path.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public delegate void OnPathDelegate(Path p);
}
