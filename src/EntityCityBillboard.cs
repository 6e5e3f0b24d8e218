/// <summary>
///     The city's billboard on the map: it stays where the island puts it, and a tap on it opens the window that renames
///     the city.
/// </summary>
public class EntityCityBillboard : EntityStatic
{
    protected override void Init()
    {
        base.Init();
        Map.OnSelectSecond += _b => BillboardInterface.Show();
    }
}
