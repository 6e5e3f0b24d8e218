namespace Mimenia.SDK
{
    /// <summary>
    ///     The four directions on the map's grid: up is +z, right is +x.
    /// </summary>
    public enum Direction
    {
        UP,
        LEFT,
        DOWN,
        RIGHT
    }
}
