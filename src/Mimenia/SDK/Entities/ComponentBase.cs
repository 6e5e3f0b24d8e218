/*
 * Base of a database component: each entry's settings are a new ScriptableObject instance of
 * TSettings owned by this component, and each entity's data is a new TData set up with the entity
 * and those settings.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A database component: it makes the settings of its kind for each entry and the data of its kind for each entity.
    /// </summary>
    public abstract class ComponentBase<TSettings, TData> : ScriptableObject, iComponent
        where TSettings : ComponentSettingsBase
        where TData : ComponentDataBase, new()
    {
        public virtual string NameShort()
        {
            return GetType().Name;
        }

        public virtual string NameFull()
        {
            return NameShort();
        }

        public object MakeSettings(DatabaseEntry _entry, Database _owner, string _categoryKey)
        {
            return GetDefaults(_categoryKey);
        }

        public ComponentSettingsBase GetDefaults(string _categoryKey)
        {
            var _settings = CreateInstance<TSettings>();
            // ComponentDataBase.Key reads this owner to name the data by the component's short
            // name.
            _settings.Owner = this;
            return _settings;
        }

        public object DuplicateSettings(ComponentSettingsBase _settings, DatabaseEntry _newOwner)
        {
            var _copy = Instantiate(_settings);
            _copy.Owner = this;
            return _copy;
        }

        public ComponentDataBase CreateData(EntityBase _entity, ComponentSettingsBase _settings)
        {
            var _data = new TData();
            // Setup runs before the data is handed out, because Key and the data's members read
            // the settings given here.
            _data.Setup(_entity, _settings);
            return _data;
        }
    }
}
