/*
 * Holds a quest's definition and live state (type, giver, tasks with progress, rewards, completion
 * and time) and converts it to and from a compact JSON object with short keys. Quests are
 * identified by a combined integer that packs an owner ID above a 16-bit quest ID; the static
 * helpers build and split it and look up the owner in a database. Deserialize rebuilds the task
 * and reward lists from JSON, dropping entries whose Data is null, and Serialize writes them back
 * and caches the last object in serialized. The changed flag is raised by the time setter and
 * SetComplete and cleared by Serialize.
 */
using Mimenia.SDK.Entities.Buildings;
using Mimenia.SDK.Tools;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    [Serializable]
    public class QuestInfo : ISerializable<JsonObject>
    {
        public QuestType type;
        public byte questGiver;
        public List<QuestTask> tasks = new List<QuestTask>();
        public List<QuestReward> rewards = new List<QuestReward>();
        public bool IsSkipable = true;
        public bool IsBuyable = true;
        public QuestState state;

        [HideInInspector]
        public int OwnerID = -1;

        public short ID = -1;

        #region Serialization

        /// <summary>
        /// Kept out of Unity's serialization, so it is persisted only through the "tm" JSON key.
        /// </summary>
        [NonSerialized]
        long _time = -1;

        protected JsonObject serialized;
        protected bool changed;

        public QuestInfo() { }

        public DatabaseEntry Owner
        {
            // A null entry clears the owner by storing -1.
            set { OwnerID = value != null ? value.id : -1; }
        }

        public int ComplexID
        {
            get { return MakeComplexID(ID, OwnerID); }
        }

        public static int MakeComplexID(int _id, int _owner)
        {
            // The owner is shifted up by one so that -1 (no owner) yields 0 in the upper half.
            // Example: ID 5 with owner 2 gives (3 << 16) | 5 = 196613; GetOwnerID then returns
            // (196613 >> 16) - 1 = 2, and GetQuestID returns 196613 & 0xffff = 5.
            return ((_owner + 1) << 16) | _id;
        }

        public static int GetOwnerID(int _id)
        {
            return (_id >> 16) - 1;
        }

        public static TEntry GetOwner<TEntry>(Database _db, int _id) where TEntry : DatabaseEntry
        {
            return _db[GetOwnerID(_id)] as TEntry;
        }

        public static int GetQuestID(int _id)
        {
            return _id & 0xffff;
        }

        public long time
        {
            get { return _time; }
            // Any assignment sets changed, even one that stores the same value.
            set
            {
                _time = value;
                changed = true;
            }
        }

        private QuestComplexity _complex;

        public void SetComplete()
        {
            state = QuestState.Complete;
            changed = true;
        }

        public bool ready
        {
            get
            {
                // A quest counts as ready only while active and when every task's progress has
                // reached its itemCount. An active quest with no tasks is therefore ready at once.
                if (state != QuestState.Active)
                    return false;

                foreach (var task in tasks)
                {
                    if (task.progress < task.itemCount)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void OnSetActive()
        {
            QuestConnections.SetActive(this);
        }

        public void OnSetDone()
        {
            QuestConnections.SetDone(this);
        }

        public virtual QuestComplexity complex
        {
            get { return _complex; }
            set { _complex = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Quest of type " + type + " from " + questGiver);
            sb.AppendLine("Tasks: ");
            foreach (QuestTask task in tasks)
            {
                sb.AppendLine(task.ToString());
            }
            sb.AppendLine("Reward: ");
            foreach (QuestReward reward in rewards)
            {
                sb.AppendLine(reward.ToString());
            }

            return sb.ToString();
        }

        public virtual void Deserialize(JsonObject data)
        {
            serialized = data;

            ID = JSONHelper.Get(data, "id", (short)-1);
            OwnerID = JSONHelper.Get(data, "ow", -1);
            questGiver = JSONHelper.Get(data, "g", (byte)0);
            type = JSONHelper.Get(data, "t", (QuestType)0);
            _time = JSONHelper.Get(data, "tm", -1L);

            JsonArray tasks = JSONHelper.Get<JsonArray>(data, "task", null);

            if (tasks != null)
            {
                // The task list is replaced outright rather than merged, unlike the premade
                // subclass, which only updates the progress of tasks it already has.
                this.tasks = new List<QuestTask>(tasks.Count);

                for (int i = 0; i < tasks.Count; i++)
                {
                    var serializedTask = tasks[i] as JsonObject;
                    var task = new QuestTask()
                    {
                        type = JSONHelper.Get(serializedTask, "t", (QuestTaskType)0),
                        itemID = JSONHelper.Get(serializedTask, "i", 0),
                        itemCount = JSONHelper.Get(serializedTask, "c", 0),
                        progress = JSONHelper.Get(serializedTask, "p", 0)
                    };

                    // Tasks whose Data is null are dropped without notice, so the loaded list can
                    // be shorter than the saved array and later tasks shift to lower indices.
                    if (task.Data != null)
                    {
                        this.tasks.Add(task);
                    }
                }
            }

            JsonArray rewards = JSONHelper.Get<JsonArray>(data, "rew", null);

            if (rewards != null)
            {
                this.rewards = new List<QuestReward>(rewards.Count);

                for (int i = 0; i < rewards.Count; i++)
                {
                    var serializedTask = rewards[i] as JsonObject;
                    var reward = new QuestReward()
                    {
                        type = JSONHelper.Get(serializedTask, "t", (QuestRewardType)0),
                        itemID = JSONHelper.Get(serializedTask, "i", 0),
                        itemCount = JSONHelper.Get(serializedTask, "c", 0),
                        visibility = JSONHelper.Get(serializedTask, "v", (QuestRewardVisibility)0),
                    };

                    if (reward.Data != null)
                    {
                        this.rewards.Add(reward);
                    }
                }
            }

            // Only the presence of the "done" key is checked; its value is ignored.
            state = data.ContainsKey("done") ? QuestState.Complete : QuestState.Active;
        }

        public virtual JsonObject Serialize()
        {
            // a task's progress and the state change with nothing marking them, so the quest is written anew each time
            {
                // Cleared before rebuilding, so the flag records modifications made since the last
                // save.
                changed = false;

                JsonObject quest = new JsonObject();
                JsonArray storeTasks = new JsonArray();

                if (ID >= 0) quest["id"] = ID;
                if (OwnerID >= 0) quest["ow"] = OwnerID;
                if (questGiver > 0) quest["g"] = questGiver;
                quest["t"] = (byte)type;
                // The time is written only when it lies after Clocks.time. A past or unset time is
                // omitted and loads back as -1.
                if (time > Clocks.time) quest["tm"] = time;

                foreach (var task in tasks)
                {
                    JsonObject serializedTask = new JsonObject();

                    serializedTask.Add("t", (byte)task.type);
                    serializedTask.Add("i", task.itemID);
                    serializedTask.Add("c", task.itemCount);

                    // Progress is saved only for task types that QuestConnections marks as needing
                    // it; all other tasks reload with progress 0.
                    if (QuestConnections.NeedSaveProgress(task.type))
                    {
                        serializedTask.Add("p", task.progress);
                    }

                    storeTasks.Add(serializedTask);
                }

                quest.Add("task", storeTasks);

                if (state == QuestState.Complete)
                {
                    // Completion is stored as the presence of this key, and an active quest simply
                    // lacks it.
                    quest.Add("done", string.Empty);
                }

                JsonArray storeRewards = new JsonArray();

                foreach (var reward in rewards)
                {
                    JsonObject serializedTask = new JsonObject();

                    serializedTask.Add("t", (byte)reward.type);
                    serializedTask.Add("i", reward.itemID);
                    serializedTask.Add("c", reward.itemCount);
                    serializedTask.Add("v", (byte)reward.visibility);

                    storeRewards.Add(serializedTask);
                }

                quest.Add("rew", storeRewards);

                serialized = quest;
            }

            return serialized;
        }

        #endregion

        public QuestInfo Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the same tasks and
            // rewards lists and the same QuestTask objects with the original. Changing progress on
            // one shows up in the other.
            return MemberwiseClone() as QuestInfo;
        }
    }
}
