/*
 * Persists which areas the player has unlocked beyond those unlocked by default, as a list of area
 * indices under key "o". On load the saved list is reapplied over the defaults. Once this
 * component's player finishes loading, the area manager applies the result.
 */
using Mimenia.SDK;

public class AreaSavedata : PlayerStored
{
    public const string NameShort = "zn";
    public const string NameFull = "Zones";

    private void Awake()
    {
        Player.OnAfterLoaded += ApplyAreas;
    }

    private void OnDestroy()
    {
        Player.OnAfterLoaded -= ApplyAreas;
    }

    public override void Deserialize(JsonObject _data)
    {
        // Every area is first reset to its default state, so areas missing from the saved list
        // fall back to default instead of keeping earlier values.
        foreach (var area in AreaManager.instance.Areas)
        {
            area.Set(area.UnlockedByDefault, false);
        }

        var unlockedAreas = JSONHelper.Get<JsonArray>(_data, "o", null);
        if (unlockedAreas == null) return;

        for (int i = unlockedAreas.Count - 1; i >= 0; i--)
        {
            int key = unlockedAreas[i].Cast<int>();
            AreaManager.instance[key].Set(true, false);
        }
    }

    public override JsonObject Serialize()
    {
        JsonArray unlockedAreas = new JsonArray();
        foreach (var area in AreaManager.instance.Areas)
        {
            if (area.Unlocked == true && area.UnlockedByDefault == false)
                unlockedAreas.Add(area.Index);
        }

        // Nothing beyond the defaults gives no data at all; Deserialize treats a missing array as
        // defaults only.
        if (unlockedAreas.Count == 0)
            return null;

        JsonObject result = new JsonObject();
        result["o"] = unlockedAreas;

        return result;
    }

    private void ApplyAreas(Player player, bool isFirstLoad)
    {
        // The load event fires for any player, so only this component's own player triggers Apply.
        if (player == Player)
            AreaManager.instance.Apply();
    }
}
