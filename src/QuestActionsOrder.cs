using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using UnityEngine;

/// <summary>
///     A running story quest: its acts, run one after another by the quest manager; complete once its reward is taken.
/// </summary>
public class QuestActionsOrder : MonoBehaviour
{
    public List<QuestActions> Acts = new List<QuestActions>();

    public QuestData OwnerQuest { get; internal set; }

    /// <summary>The act that runs; the last act once all have run</summary>
    public QuestActions Active { get; internal set; }

    public bool IsComplete { get; set; }

    /// <summary>The quest was running when the profile was saved and goes on from there</summary>
    public bool IsLoaded { get; internal set; }

    public void Stop()
    {
        Active.Stop();
    }

    /// <summary>Where the quest is: its act, the act's stage and every objective's progress</summary>
    internal JsonObject Serialize()
    {
        var _progress = new JsonArray();
        // Inactive objectives are saved too. Their order follows the hierarchy, so loading needs
        // the same children.
        _progress.AddRange(GetComponentsInChildren<QuestLogic>(true).Select(l => l.Serialize()));
        var _data = new JsonObject();
        _data.Add("q", OwnerQuest.name);
        // This gives -1 when Active is not in Acts. Active must be set, or these lines throw.
        _data.Add("a", Acts.IndexOf(Active));
        _data.Add("s", Active.Stages.IndexOf(Active.currentStage));
        _data.Add("l", _progress);
        return _data;
    }
}
