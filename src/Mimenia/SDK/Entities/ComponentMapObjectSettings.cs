using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     How an entity stands on the map: its size in grid cells, its entrance and its construction tent.
    /// </summary>
    public class ComponentMapObjectSettings : ComponentSettingsBase
    {
        public Vector3 Size = Vector3.one;
        public bool SpecifyEntrance;
        public Vector3 PreEntrancePosition;
        public Vector3 EntrancePosition;
        public float TentHeight;
        public Vector3 WorldSize = Vector3.one;
    }
}
