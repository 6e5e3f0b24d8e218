/*
 * Create makes a new instance and ties it to its owning database, which is kept in a serialized
 * field so Unity serializes the link.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The component registry of a database.
    /// </summary>
    public class DBComponentManager : ScriptableObject
    {
        [SerializeField]
        private Database owner;

        public static DBComponentManager Create(Database _owner)
        {
            var _manager = CreateInstance<DBComponentManager>();
            _manager.owner = _owner;
            return _manager;
        }
    }
}
