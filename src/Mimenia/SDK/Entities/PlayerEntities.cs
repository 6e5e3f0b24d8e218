using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The player's entities; here only those kept in the storage, which stays empty until entities can be stored.
    /// </summary>
    public class PlayerEntities : MonoBehaviour
    {
        private readonly List<EntityData> storage = new List<EntityData>();

        public List<EntityData> GetEntitiesInStorage(EntityCategory _category)
        {
            return storage.FindAll(e => e.Category == _category);
        }

        public List<EntityData> GetEntitiesInStorage(int _entityDataId)
        {
            return storage.FindAll(e => e.id == _entityDataId);
        }

        public void RemoveEntityFromStorage(EntityData _entity)
        {
            storage.Remove(_entity);
        }
    }
}
