/*
 * Keeps the player's entities on the map, the kinds held in the storage and the ids of starting
 * entities taken off the map, and saves them as three arrays. Add keeps lastID at the highest id,
 * so NewID hands out the next one, and Remove records a starting entity's id unless the map is
 * being cleared. Deserialize destroys what is there, reads the arrays and sets lastID from the
 * island's defaults. It then creates each starting entity not removed, with its saved data over
 * its default, then the saved entities without a default, and finally raises the all-colliders
 * event.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Fences;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The player's entities: those on the map and the kinds kept in the storage. The profile keeps what changed from the
    ///     island's starting entities: the entities that saved something, the starting ones that are gone, and the storage.
    /// </summary>
    public class PlayerEntities : PlayerStored
    {
        public new const string NameShort = "en";
        public new const string NameFull = "Entities";

        private readonly List<EntityBase> entities = new List<EntityBase>();
        private readonly List<EntityData> storage = new List<EntityData>();
        private readonly List<int> removedDefaults = new List<int>();
        /// <summary>
        /// The highest entity id in use; ids are ushort, so in an unchecked context NewID wraps to
        /// 0 after 65535.
        /// </summary>
        private ushort lastID;

        public T GetEntity<T>() where T : EntityBase
        {
            // The first matching entity in list order, or null when none matches.
            return entities.Find(e => e is T) as T;
        }

        public EntityBase GetEntity(EntityData _kind)
        {
            return entities.Find(e => e.EntityData == _kind);
        }

        public EntityBase GetEntityByID(ushort _id)
        {
            return entities.Find(e => e.ID == _id);
        }

        public List<EntityBase> GetEntities(EntityData _kind)
        {
            return entities.FindAll(e => e.EntityData == _kind);
        }

        public List<EntityBase> GetEntities(EntityCategory _category)
        {
            return entities.FindAll(e => e.EntityData.Category == _category);
        }

        /// <summary>The entities of the category whose production makes an item with a tag of the mask</summary>
        public List<EntityBase> GetEntities(EntityCategory _category, int _tagMask)
        {
            // An entity qualifies when it has job queue settings and at least one recipe's item
            // tags share a bit with the mask; with tags 0b0110, mask 0b0100 matches and mask
            // 0b1000 does not.
            return GetEntities(_category).FindAll(e =>
            {
                var _jobs = e.GetSettings<ComponentJobQueueSettings>();
                return _jobs != null && _jobs.RecipeList.Exists(r => (r.Item.Data.TagMask & _tagMask) != 0);
            });
        }

        public List<EntityBase> GetEntities(Func<EntityBase, bool> _filter)
        {
            return entities.FindAll(e => _filter(e));
        }

        public List<T> GetEntities<T>() where T : EntityBase
        {
            return entities.FindAll(e => e is T).ConvertAll(e => (T)e);
        }

        public List<EntityData> GetEntitiesInStorage(EntityCategory _category)
        {
            return storage.FindAll(e => e.Category == _category);
        }

        public List<EntityData> GetEntitiesInStorage(int _entityDataId)
        {
            return storage.FindAll(e => e.id == _entityDataId);
        }

        /// <summary>Takes the entity and its fence off the map and keeps its kind in the storage</summary>
        public void AddEntityInStorage(EntityBase _entity, bool _isClearing)
        {
            // The kind is stored before the entity is destroyed, and the fence is found by the
            // entity's id.
            storage.Add(_entity.EntityData);
            HouseFenceBuilder.Instance.DeleteFence(_entity.ID);
            _entity.Destroy(_isClearing);
        }

        public void RemoveEntityFromStorage(EntityData _entity)
        {
            storage.Remove(_entity);
        }

        /// <summary>Pays the price for the entity and takes it off the map</summary>
        public void SaleEntity(EntityBase _entity, Item _price)
        {
            // The price goes to the player before the entity is destroyed; unlike
            // AddEntityInStorage, the kind does not go into the storage.
            Player.Items.AddItem(_price.id, (int)_price.Count, _entity.ViewGameObject, StatisticTag.RemovedFromStorage, ProcessMethod.Increase);
            _entity.Destroy();
        }

        internal ushort NewID()
        {
            // Pre-increment, so with lastID at 7 the new id is 8, and a fresh profile starts at 1.
            return ++lastID;
        }

        internal void Add(EntityBase _entity)
        {
            entities.Add(_entity);
            // Loaded entities bring their own ids, so adding id 12 while lastID is 5 makes the
            // next NewID return 13.
            lastID = (ushort)Mathf.Max(lastID, _entity.ID);
        }

        internal void Remove(EntityBase _entity, bool _isClearing)
        {
            entities.Remove(_entity);
            // Only starting entities, those with a default position, are recorded, and not while
            // clearing, so a wipe does not mark them as gone for the next save.
            if (!_isClearing && EntitiesController.GetDefaultPosition(_entity.ID) != null)
            {
                removedDefaults.Add(_entity.ID);
            }
        }

        public override JsonObject Serialize()
        {
            var _entities = new JsonArray();
            foreach (var _entity in entities)
            {
                // Temporary entities are left out, and so is any entity whose Serialize returns
                // null.
                var _data = _entity.IsTemporary ? null : _entity.Serialize();
                if (_data != null)
                {
                    _entities.Add(_data);
                }
            }
            var _removed = new JsonArray();
            _removed.AddRange(removedDefaults.ConvertAll(i => (object)i));
            var _storage = new JsonArray();
            // The storage saves only kind ids, one per stored entity, so two of one kind repeat
            // its id.
            _storage.AddRange(storage.ConvertAll(e => (object)e.id));
            var _json = new JsonObject();
            _json.Add("e", _entities);
            _json.Add("r", _removed);
            _json.Add("s", _storage);
            return _json;
        }

        /// <summary>The island's starting entities but those gone, with what they saved, then the other saved entities</summary>
        public override void Deserialize(JsonObject _data)
        {
            // Iterates a copy, since the list can change while its entities are destroyed.
            foreach (var _entity in entities.ToArray())
            {
                _entity.Destroy(true);
            }
            removedDefaults.Clear();
            storage.Clear();
            lastID = 0;
            var _saved = new Dictionary<int, JsonObject>();
            foreach (JsonObject _entity in JSONHelper.Get(_data, "e", new JsonArray()))
            {
                // Saved entries are keyed by eID; a later entry with the same eID replaces an
                // earlier one.
                _saved[JSONHelper.Get(_entity, "eID", 0)] = _entity;
            }
            foreach (var _id in JSONHelper.Get(_data, "r", new JsonArray()))
            {
                removedDefaults.Add(_id.Cast<int>());
            }
            foreach (var _id in JSONHelper.Get(_data, "s", new JsonArray()))
            {
                // Each stored id is turned back into its kind through the entity database.
                storage.Add(EntityDatabase.instance[_id.Cast<int>()]);
            }
            foreach (JsonObject _default in EntitiesController.Defaults)
            {
                // lastID first takes the highest default id, before any entity is created.
                lastID = (ushort)Mathf.Max(lastID, JSONHelper.Get(_default, "eID", 0));
            }
            foreach (JsonObject _default in EntitiesController.Defaults)
            {
                int _id = JSONHelper.Get(_default, "eID", 0);
                // A starting entity the player removed is not created from its default.
                if (removedDefaults.Contains(_id))
                {
                    continue;
                }
                JsonObject _own;
                if (_saved.TryGetValue(_id, out _own))
                {
                    // Taking the id out leaves in _saved only the entities without a default, for
                    // the last loop.
                    _saved.Remove(_id);
                }
                // The position comes from the default; the saved data, or null when nothing was
                // saved, goes in as the entity's state.
                Create(JSONHelper.Get(_default, "id", 0), _id, _default, _own);
            }
            foreach (var _entity in _saved.Values)
            {
                // An entity without a default takes its position and its state from its own saved
                // entry.
                Create(JSONHelper.Get(_entity, "id", 0), JSONHelper.Get(_entity, "eID", 0), _entity, _entity);
            }
            MapObject.AllCollidersActivated();
        }

        private void Create(int _dataId, int _id, JsonObject _placed, JsonObject _saved)
        {
            // Only x and z are read; y is always 0 and a missing coordinate reads as 0.
            var _position = new Vector3(JSONHelper.Get(_placed, "x", 0f), 0f, JSONHelper.Get(_placed, "z", 0f));
            EntityBase.Create(EntityDatabase.instance[_dataId], Player, (ushort)_id, _position, _saved).ViewObjectCreate();
        }
    }
}
