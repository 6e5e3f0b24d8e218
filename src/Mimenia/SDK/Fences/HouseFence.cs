/*
 * Serializable record of a house id and fence id with the fence's tiles, which are hidden in the
 * Inspector.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Fences
{
    [System.Serializable]
    public class HouseFence
    {
        public ushort HouseId;
        public int FenceID;
        [UnityEngine.HideInInspector]
        public List<FenceTile> FenceTiles = new List<FenceTile>();

    }
}
