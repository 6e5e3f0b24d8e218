// Stand-in for the A* Pathfinding Project's AstarPath (not its code): the scene's one grid graph, reached through
// AstarPath.active.astarData.gridGraph as in A* 3.x.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public AstarData astarData = new AstarData();

    void Awake()
    {
        active = this;
    }
}

namespace Pathfinding
{
    public class AstarData
    {
        public GridGraph gridGraph;
    }
}
