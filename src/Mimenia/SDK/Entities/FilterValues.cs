namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     One named value of an entity entry.
    /// </summary>
    public static class FilterValues
    {
        public static T GetValue<T>(EntityData _entity, string _key, T _fallback = default(T))
        {
            return _entity.GetValue(_key, _fallback);
        }
    }
}
