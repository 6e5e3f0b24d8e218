/// <summary>
///     The state of a task of a delivery quest: waiting for its items, its items at hand to load, loaded.
/// </summary>
public enum OtherQuestState
{
    active,
    load,
    done
}
