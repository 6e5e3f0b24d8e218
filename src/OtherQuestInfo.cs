/*
 * Holds a quest's tasks, its state and the reward item sets collected as tasks finish. SetDone and
 * SetTaskDone append each task's returned rewards to rewards. CheckTasksDone marks the quest done
 * once every task is done. Deserialize rebuilds tasks and rewards from the "tasks" and "rew" JSON
 * keys, and Serialize writes the same keys, caching the result in serialized.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

[System.Serializable]
public class OtherQuestInfo {

    public OtherQuestInfo(OtherQuestTask[] tasks)
    {
        this.tasks = tasks;
        this.state = OtherQuestState.active;
    }

    public OtherQuestInfo()
    {
    }

    public OtherQuestState state;
    protected JsonObject serialized;
    /// <summary>
    /// Starts as an empty array, so loops over tasks work on a fresh instance.
    /// </summary>
    public OtherQuestTask[] tasks = new OtherQuestTask[0];

    /// <summary>
    /// Each entry is the item array one task completion returned.
    /// </summary>
    public List<Item[]> rewards = new List<Item[]>();

    /// <summary>
    /// Skips tasks already done, so their rewards are not added twice. The returned list also holds
    /// rewards gathered earlier.
    /// </summary>
    public List<Item[]> SetDone()
    {
        foreach (var _task in tasks)
        {
            if (_task.State != OtherQuestState.done)
            {
                rewards.Add(_task.SetQuestTaskDone());
            }
        }

        state = OtherQuestState.done;
        return rewards;
    }

    /// <summary>
    /// With no tasks this returns true and marks the quest done.
    /// </summary>
    public bool CheckTasksDone()
    {
        foreach (var _task in tasks)
        {
            if (_task.State != OtherQuestState.done) return false;
        }
        state = OtherQuestState.done;
        return true;
    }

    public void SetTaskDone(OtherQuestTask pTask)
    {
        rewards.Add(pTask.SetQuestTaskDone());
    }

    /// <summary>
    /// Only active tasks are loaded.
    /// </summary>
    public void SetTaskLoad(OtherQuestTask pTask)
    {
        if( pTask.State == OtherQuestState.active )
            pTask.SetQuestTaskSBLoad();
    }

    public List<Item> NeededItemQuest()
    {
        List<Item> _neededList = new List<Item>();
        foreach (var _task in tasks)
        {
            if (_task.State != OtherQuestState.done)
                _neededList.Add(_task.Item);
        }
        return _neededList;
    }

    public virtual void Deserialize(JsonObject data)
    {
        if (data == null) return;
        serialized = data;

        JsonArray _taskArray = JSONHelper.Get<JsonArray>(data, "tasks");
        if (_taskArray != null)
        {
            // Each task gets a reference back to this quest. Indexing by i keeps JSON order
            // despite the reverse loop.
            tasks = new OtherQuestTask[_taskArray.Count];

            for (int i = _taskArray.Count - 1; i >= 0; i--)
            {
                JsonObject _taskData = (JsonObject)_taskArray[i];
                tasks[i] = new OtherQuestTask(this);
                tasks[i].Deserialize(_taskData);
            }
        }


        JsonArray rewardArray = JSONHelper.Get<JsonArray>(data, "rew");
        if (rewardArray != null)
        {
            rewards = new List<Item[]>();
            // Appending while iterating from the end leaves rewards in reverse JSON order. The
            // inner loop indexes by j, so each set keeps its own order.
            for (int i = rewardArray.Count - 1; i >= 0; i--)
            {
                Item[] RewardItem;
                // An entry is either a single object, meaning one item, or an array of objects.
                // Both become an Item array.
                if ((!(rewardArray[i] is JsonArray)))
                {
                    RewardItem = new Item[1];
                    JsonObject _taskData = (JsonObject) rewardArray[i];
                    // A missing "iR" or "cR" becomes 0.
                    int id = JSONHelper.Get<int>(_taskData, "iR", 0);
                    int count = JSONHelper.Get<int>(_taskData, "cR", 0);
                    RewardItem[0] = new Item(id, count);
                }
                else
                {
                    JsonArray NeededArray = (JsonArray) rewardArray[i];
                    RewardItem = new Item[NeededArray.Count];
                    for (int j = NeededArray.Count - 1; j >= 0; j--)
                    {
                        JsonObject _taskData = (JsonObject) NeededArray[j];
                        int id = JSONHelper.Get<int>(_taskData, "iR", 0);
                        int count = JSONHelper.Get<int>(_taskData, "cR", 0);
                        RewardItem[j] = new Item(id, count);
                    }
                }
                rewards.Add(RewardItem);
            }
        }

        // State depends only on whether a "done" key exists.
        state = data.ContainsKey("done") ? OtherQuestState.done : OtherQuestState.active;
    }

    public virtual JsonObject Serialize()
    {
        JsonObject _json = new JsonObject();

        if (this.tasks != null)
        {
            JsonArray _tasksJson = new JsonArray();

            foreach (var _task in this.tasks)
            {
                if (_task != null) _tasksJson.Add(_task.Serialize());
            }

            _json.Add("tasks", _tasksJson);

            // The key is "done" or "active" and the value is always "active"; only the key matters
            // when loading.
            _json.Add( state == OtherQuestState.done ? "done" : "active", "active");

        }
        else
        {
            Debug.LogError("tasks is null in quest");
        }

        if (this.rewards != null)
        {
            JsonArray _rewardsJson = new JsonArray();

            foreach (var _reward in this.rewards)
            {
                if (_reward != null)
                {
                    // Every set is written as an array, even with one item, and null items are
                    // dropped.
                    JsonArray _Narray = new JsonArray();
                    foreach (var _need in _reward)
                    {
                        if (_need != null)
                        {
                            JsonObject _neededJson = new JsonObject();
                            _neededJson.Add("iR", _need.id);
                            _neededJson.Add("cR", (int)_need.Count);
                            _Narray.Add(_neededJson);
                        }
                    }
                    _rewardsJson.Add(_Narray);
                }
            }
            _json.Add("rew", _rewardsJson);
        }
        else
        {
            Debug.LogError("reward is null in quest");
        }

        serialized = _json;
        return serialized;
    }

    /// <summary>
    /// Shallow copy: the clone shares the tasks array and the rewards list with this instance.
    /// </summary>
    public OtherQuestInfo Clone()
    {
        return MemberwiseClone() as OtherQuestInfo;
    }

}
