/*
 * A quest that adds a name and a special flag to the base quest data. It totals the experience and
 * coin rewards over its tasks and asks the player's inventory whether the needed items can be
 * removed. Deserialize and Serialize extend the base JSON with "qname" and, only when set, "spec".
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;

public class CarQuestInfo : OtherQuestInfo
{
    public CarQuestInfo()
    {
    }

    /// <summary>
    /// Copies the task array reference and the state, so both quests share one task array. The
    /// rewards list stays this instance's own empty list.
    /// </summary>
    public CarQuestInfo(OtherQuestInfo quest)
    {
        tasks = quest.tasks;
        state = quest.state;
    }

    public string Name { get; set; }

    public bool IsPremade { get; set; }

    public bool IsSpecialQuest { get; set; }

    public int Number { get; set; }

    /// <summary>
    /// Sums the Count of every task reward item whose id equals the player's experience item id.
    /// For example, rewards of 10 and 5 experience give 15.
    /// </summary>
    public int GetExpReward()
    {
        if (tasks == null)
        {
            return 0;
        }

        var _amount = 0;
        var _id = Player.Current.Items.Experience.id;
        foreach (var _task in tasks)
        {
            foreach (var _item in _task.RewardItems)
            {
                if (_item.id == _id)
                {
                    _amount += (int) _item.Count;
                }
            }
        }

        return _amount;
    }

    /// <summary>
    /// Same summing as GetExpReward but for the coin item id, and with no null check on tasks.
    /// </summary>
    public int GetCoinReward()
    {
        var _amount = 0;
        var _id = Player.Current.Items.Coins.id;
        foreach (var _task in tasks)
        {
            foreach (var _item in _task.RewardItems)
            {
                if (_item.id == _id)
                {
                    _amount += (int) _item.Count;
                }
            }
        }

        return _amount;
    }

    /// <summary>
    /// A done task adds its item with count 0, so it demands nothing, while null tasks are skipped.
    /// The list is then passed to CanRemoveItems with 1.
    /// </summary>
    public bool IsReady()
    {
        var _summary = new List<Item>();
        foreach (var _task in tasks)
        {
            if (_task != null)
            {
                _summary.Add(_task.State == OtherQuestState.done ? new Item(_task.Item.id, 0) : _task.Item);
            }
        }

        return Player.Current.Items.CanRemoveItems(_summary, 1);
    }

    public override void Deserialize(JsonObject data)
    {
        base.Deserialize(data);
        if ( data != null )
        {
            Name = JSONHelper.Get<string>(data, "qname");
            // Only the key's presence sets the flag; its value is ignored.
            IsSpecialQuest = data.ContainsKey("spec");
        }
    }

    public override JsonObject Serialize()
    {
        var _json = base.Serialize();

        _json.Add("qname", Name);
        // "spec" is written only when true, which matches the ContainsKey test on load.
        if (IsSpecialQuest)
        {
            _json.Add("spec", IsSpecialQuest);
        }

        serialized = _json;
        return serialized;
    }
}
