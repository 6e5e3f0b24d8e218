using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A place tourists walk to: a point at it and a point near it.
    /// </summary>
    public interface ITouristSpot
    {
        /// <summary>
        /// A tourist walks to one of the two points the spot gives.
        /// </summary>
        Vector3 GetTargetPosition();
        Vector3 GetTargetNearPosition();
    }
}
