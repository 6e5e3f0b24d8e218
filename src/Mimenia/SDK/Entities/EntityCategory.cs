/*
 * Kinds of entity entries. EntityData stores a category as a byte equal to its declared position,
 * so reordering changes stored IDs.
 */
namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Entity categories.
    /// </summary>
    public enum EntityCategory
    {
        Factory,
        House,
        Attraction,
        Administration,
        Decoration,
        Building,
        Garbage,
        Farm,
        Clicker,
        Plant,
        Garden,
        Board,
        NPC
    }
}
