namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The values of an entity entry, as its filter keeps them.
    /// </summary>
    public static class Filter<TGlobal, TLocal> where TLocal : class
    {
        public static TLocal GetLocals(EntityData _entity)
        {
            return _entity.values as TLocal;
        }
    }
}
