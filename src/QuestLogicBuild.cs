using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
///     A quest objective: Count entities of an entry of the entity database on the map; counted every frame while its
///     stage runs, so whatever builds, moves away or changes them counts.
/// </summary>
public class QuestLogicBuild : QuestLogic
{
    /// <summary>The entry of the entity database</summary>
    public EntityData Data;
    public int Count = 1;

    private bool counting;
    private int progress;

    public virtual int GetProgress()
    {
        return Player.Current.Entities.GetEntities(Data).Count;
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        return new QuestActions.Objective(this, Language.Get(GetType().Name, Language.Get(Data.name)), Data.icon,
            IsComplete ? Count : Mathf.Min(GetProgress(), Count), Count);
    }

    public override void Show()
    {
        var _entity = Player.Current.Entities.GetEntity(Data);
        if (_entity != null)
        {
            ShowObject(_entity);
        }
    }

    protected override void OnStart()
    {
        counting = true;
        Refresh();
    }

    protected override void OnEnd()
    {
        counting = false;
    }

    private void Update()
    {
        if (counting)
        {
            Refresh();
        }
    }

    // A new count updates the objective; the stage completes once there are enough
    private void Refresh()
    {
        int _progress = GetProgress();
        if (_progress == progress)
        {
            return;
        }
        progress = _progress;
        onProgressUpdate.Execute();
        if (progress >= Count)
        {
            Complete();
        }
    }
}
