namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A part of an entity's view that sets itself up from the entity when the view is made.
    /// </summary>
    public interface IEntityView
    {
        /// <summary>
        /// Gets the owning entity and an entity entry to set itself up from.
        /// </summary>
        void Init(EntityBase _entity, EntityData _data);
    }
}
