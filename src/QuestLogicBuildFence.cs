/*
 * Progress is the number of the current player's buildings that HouseFenceBuilder reports as
 * having a fence with this quest's data id; each matching building adds one.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Entities.Tiles;
using Mimenia.SDK.Fences;

public class QuestLogicBuildFence : QuestLogicBuild
{
    public const string Name = "Quests/BuildFence";
    public const string Description = "Построить указанное количество заборов.";

    public override int GetProgress()
    {
        int progress = 0;

        foreach (EntityBase item in Mimenia.SDK.Player.Current.Entities.GetEntities(EntityCategory.Building))
        {
            if (HouseFenceBuilder.Instance.FenceExists(item.ID, Data.id))
            {
                progress++;
            }
        }

        return progress;
    }
}
