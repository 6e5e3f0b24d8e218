using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
///     An act of a story quest: its stages (objectives and other steps) run in order; its objectives show in the quest
///     window and on the HUD button, and the last act's reward is the quest's.
/// </summary>
public class QuestActions : TutorialBase
{
    public enum QuestWindowStatus
    {
        Default,
        ForcedHidden,
        ForcedVisible
    }

    /// <summary>An objective as the windows show it: what to do, how far it is</summary>
    public class Objective
    {
        public readonly QuestLogic Owner;
        public readonly string Text;
        public readonly Sprite Icon;
        public readonly int Progress;
        public readonly int Total;

        public Objective(QuestLogic _owner, string _text, Sprite _icon, int _progress, int _total)
        {
            Owner = _owner;
            Text = _text;
            Icon = _icon;
            Progress = _progress;
            Total = _total;
        }

        public bool IsComplete
        {
            get { return Progress >= Total; }
        }

        /// <summary>The price for what is left to do, at the price of one step</summary>
        public int ScalePrice(int _price)
        {
            return _price * (Total - Progress);
        }
    }

    /// <summary>Whether the HUD shows the quest's button during this act (Default: when the act has objectives)</summary>
    public QuestWindowStatus WindowStatus;

    [SerializeField]
    private Item[] reward = new Item[0];

    public QuestActionsOrder Orders { get; internal set; }

    public IEnumerable<QuestLogic> Logics
    {
        get { return Stages.OfType<QuestLogic>(); }
    }

    /// <summary>The act waits for the player to reach its objectives</summary>
    public bool IsConditionalStage
    {
        get { return Logics.Any(); }
    }

    public List<Objective> GetObjectives()
    {
        return Logics.Select(l => l.GetObjectivesInfo()).ToList();
    }

    public IList<Item> GetReward()
    {
        return reward;
    }

    /// <summary>The act's objectives start counting, then its stages run from the one of the index</summary>
    internal void Begin(int _stage)
    {
        foreach (var _logic in Logics)
        {
            _logic.QuestBegin();
        }
        Play(_stage);
    }
}
