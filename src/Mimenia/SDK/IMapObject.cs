using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     An object that MapSimple puts on the map: its size on the ground and whether it takes taps.
    /// </summary>
    public interface IMapObject
    {
        GameObject gameObject { get; }
        Transform transform { get; }
        Vector3 Size { get; }
        bool IsClickable { get; }
    }
}
