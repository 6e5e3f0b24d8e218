/*
 * Tutorial step that copies its IsEnabled setting onto the shared tourist spawner, then finishes
 * at once.
 */
using Mimenia.SDK.Tutorial;

public class TouristSpawnerTutHandle : TutorialAction
{
    public const string Name = "NY/TouristSpawnerStatus";

    public bool IsEnabled = true;

    protected override void Begin()
    {
        TouristSpawner.Instance.IsEnabled = IsEnabled;
        Complete();
    }
}
