/// <summary>
///     The layers of the map's objects that are not on the default one.
/// </summary>
public static class LayersManager
{
    public static readonly int clickerLayer = 8;
}
