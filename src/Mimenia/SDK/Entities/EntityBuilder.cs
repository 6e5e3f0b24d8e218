namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A construction site: the entity that stands on the map while another is built.
    /// </summary>
    public class EntityBuilder : EntityBase
    {
        /// <summary>The entry of the entity being built</summary>
        public EntityData Entity;
    }
}
