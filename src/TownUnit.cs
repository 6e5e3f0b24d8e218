/// <summary>
///     A unit of the town: a citizen that walks the island.
/// </summary>
public class TownUnit : Unit
{
}
