namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A component of the databases: it makes the per-entry settings and the per-entity data of its kind.
    /// </summary>
    public interface iComponent
    {
        string NameShort();
        string NameFull();
        object MakeSettings(DatabaseEntry _entry, Database _owner, string _categoryKey);
        ComponentSettingsBase GetDefaults(string _categoryKey);
        object DuplicateSettings(ComponentSettingsBase _settings, DatabaseEntry _newOwner);
        ComponentDataBase CreateData(EntityBase _entity, ComponentSettingsBase _settings);
    }
}
