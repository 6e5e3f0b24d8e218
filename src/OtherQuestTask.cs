using System.Collections.Generic;
using Mimenia.SDK.Items;

/// <summary>
///     A task of a delivery quest: the items to load and the reward the loading earns.
/// </summary>
public class OtherQuestTask
{
    public OtherQuestInfo Quest { get; private set; }

    public OtherQuestState State { get; private set; }

    public Item Item;

    public List<Item> RewardItems = new List<Item>();

    public OtherQuestTask(OtherQuestInfo _owner)
    {
        Quest = _owner;
    }

    /// <summary>The items are at hand (or bought) to load</summary>
    public void SetQuestTaskSBLoad()
    {
        State = OtherQuestState.load;
    }

    /// <summary>Loaded: its reward</summary>
    public Item[] SetQuestTaskDone()
    {
        State = OtherQuestState.done;
        return RewardItems.ToArray();
    }

    public JsonObject Serialize()
    {
        var _rewards = new JsonArray();
        foreach (var _item in RewardItems)
        {
            _rewards.Add(_item.Serialize());
        }
        var _json = Item.Serialize();
        _json.Add("s", (int)State);
        _json.Add("r", _rewards);
        return _json;
    }

    public void Deserialize(JsonObject _data)
    {
        Item = new Item(_data);
        State = (OtherQuestState)JSONHelper.Get(_data, "s", 0);
        RewardItems.Clear();
        foreach (JsonObject _item in JSONHelper.Get(_data, "r", new JsonArray()))
        {
            RewardItems.Add(new Item(_item));
        }
    }
}
