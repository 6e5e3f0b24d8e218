/// <summary>
///     The price sprites of the shop window, by index.
/// </summary>
public enum SpritesEnum
{
    People
}
