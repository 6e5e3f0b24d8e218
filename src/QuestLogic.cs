using System;
using Mimenia.SDK.Tutorial;

/// <summary>
///     A quest objective: a stage of a quest's act that completes when its goal is reached (it may be reached before the
///     stage begins: OnQuestBegin runs when the act begins). It shows as an objective, tells of its progress and keeps
///     it in the profile.
/// </summary>
public abstract class QuestLogic : TutorialCondition
{
    protected Action onProgressUpdate;

    public event Action OnProgressUpdate
    {
        add { onProgressUpdate += value; }
        remove { onProgressUpdate -= value; }
    }

    public abstract QuestActions.Objective GetObjectivesInfo();

    /// <summary>Shows the objective's target on the map</summary>
    public abstract void Show();

    /// <summary>Shows the entity on the map</summary>
    protected void ShowObject(EntityBase _entity)
    {
        GameCamera.instance.ShowObject(_entity.ViewObjectTransform);
    }

    protected virtual void OnQuestBegin()
    {
    }

    /// <summary>The objective's stage began</summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>The objective's stage ended</summary>
    protected virtual void OnEnd()
    {
    }

    public virtual JsonObject Serialize()
    {
        var _data = new JsonObject();
        if (IsComplete)
        {
            _data.Add("d", true);
        }
        return _data;
    }

    public virtual void Deserialize(JsonObject _data)
    {
        if (JSONHelper.Get(_data, "d", false))
        {
            Complete();
        }
    }

    protected override void Begin()
    {
        OnStart();
    }

    protected override void End()
    {
        OnEnd();
    }

    internal void QuestBegin()
    {
        OnQuestBegin();
    }
}
