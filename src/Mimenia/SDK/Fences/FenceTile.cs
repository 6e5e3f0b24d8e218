using System;
using Pathfinding;
using UnityEngine;

namespace Mimenia.SDK.Fences
{
    /// <summary>
    ///     One tile of a house's fence: the grid node it stands on, the side of the ring it closes, its fence and its view.
    /// </summary>
    [Serializable]
    public class FenceTile
    {
        public GraphNode Node { get; set; }
        public Direction Direction;
        public HouseFence Fence;
        public FenceView View;
        public GameObject go;
    }
}
