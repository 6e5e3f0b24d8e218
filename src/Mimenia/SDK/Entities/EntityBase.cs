using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Base of every entity of the map.
    /// </summary>
    public abstract class EntityBase : ScriptableObject
    {
    }
}
