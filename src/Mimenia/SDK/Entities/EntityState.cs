namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     What an entity is doing.
    /// </summary>
    public enum EntityState
    {
        NONE,
        IDLE,
        PRODUCE,
        UPGRADE,
        ATTACK,
        Wait,
        Cutscene
    }
}
