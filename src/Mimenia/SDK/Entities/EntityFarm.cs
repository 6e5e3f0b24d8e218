namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A farm: a producer that is fed (its recipe's components) and gives its goods when they are ready.
    /// </summary>
    public class EntityFarm : EntityProducer
    {
    }
}
