using Pathfinding;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The island's map: the root of the entity views, the grid graph that covers the island, the object being dragged.
    /// </summary>
    public class Map : MonoBehaviour
    {
        public static Map instance;

        /// <summary>The map's grid is built</summary>
        public static bool gridReady;

        public MapObject CurrenltyDragged;

        [SerializeField]
        private int width = 24;

        [SerializeField]
        private int depth = 24;

        private void Awake()
        {
            instance = this;
            // The grid is width × depth nodes centred on the map, 24 × 24 unless set.
            var _graph = new GridGraph { width = width, depth = depth, center = transform.position };
            _graph.Scan();
            gameObject.AddComponent<AstarPath>().astarData.gridGraph = _graph;
            // Set only after the graph is scanned and handed to AstarPath.
            gridReady = true;
        }

        private void OnDestroy()
        {
            // Only the live instance clears the statics, so destroying a second map leaves the
            // first's.
            if (instance == this)
            {
                instance = null;
                gridReady = false;
            }
        }
    }
}
