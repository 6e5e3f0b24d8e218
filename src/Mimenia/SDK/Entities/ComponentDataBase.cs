using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     What one database component keeps for one entity: made from the entry's settings when the entity is created,
    ///     saved with the entity under the component's short name.
    /// </summary>
    public abstract class ComponentDataBase
    {
        protected ComponentSettingsBase settings;

        public EntityBase Entity { get; private set; }

        internal string Key
        {
            get { return settings.Owner.NameShort(); }
        }

        internal void Setup(EntityBase _entity, ComponentSettingsBase _settings)
        {
            Entity = _entity;
            settings = _settings;
        }

        /// <summary>After all the entity's component data are made, before the entity's own Init</summary>
        protected internal virtual void Init()
        {
        }

        /// <summary>The entity's view is made: the components that the database component requires are put on it</summary>
        protected internal virtual void OnViewCreate(GameObject _view)
        {
            foreach (RequireComponent _require in settings.Owner.GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var _type in new[] { _require.m_Type0, _require.m_Type1, _require.m_Type2 })
                {
                    if (_type != null && _view.GetComponent(_type) == null)
                    {
                        _view.AddComponent(_type);
                    }
                }
            }
        }

        protected internal virtual void OnViewDestroy()
        {
        }

        public virtual JsonObject Serialize()
        {
            return null;
        }

        public virtual void Deserialize(JsonObject _data)
        {
        }
    }
}
