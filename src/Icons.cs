/// <summary>
///     The game's common icons (sprites under Resources/Icons).
/// </summary>
public enum Icons
{
    basket_start
}
