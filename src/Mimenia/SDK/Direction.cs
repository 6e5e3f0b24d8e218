namespace Mimenia.SDK
{
    /// <summary>
    ///     The four sides of a node of the map's grid, as the fences name them: up is -z, right is -x.
    /// </summary>
    public enum Direction
    {
        UP,
        LEFT,
        DOWN,
        RIGHT
    }
}
