/// <summary>
///     The physics layers the game puts its objects on.
/// </summary>
public static class LayersManager
{
    /// <summary>The layer of the tappable map clickers</summary>
    public static int clickerLayer = 9;

    /// <summary>The layer of the tappable units</summary>
    public static int clickableLayer = 10;
}
