/*
 * Restores and saves a premade quest as a thin progress record: the quest's tasks must already
 * exist, and only the ID, the owner and each task's progress go to and from JSON. Deserialize
 * copies saved progress onto the existing tasks by position and marks the quest active. Serialize
 * writes the same data back and keeps the result as the cached serialized object.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Loading;
using Mimenia.SDK.Tools;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    [Serializable]
    public class PremadeQuest : QuestInfo
    {
        public byte levelNeeded = 1;
        public List<int> previousQuests = new List<int>();

        public List<QuestData> RequiredQuests = new List<QuestData>();

        public PremadeQuest() { }

        /// <summary>
        /// Always reports Premade, and assignments are ignored, so the value cannot be changed
        /// through the base property.
        /// </summary>
        public override QuestComplexity complex
        {
            get { return QuestComplexity.Premade; }
            set { }
        }

        #region Serialization

        public override void Deserialize(JsonObject data)
        {
            serialized = data;
            
            ID = JSONHelper.Get<short>(data, "id", -1);
            OwnerID = JSONHelper.Get<short>(data, "ow", -1);

            JsonArray tasks = JSONHelper.Get<JsonArray>(data, "task", null);

            if (tasks != null)
            {
                for (int i = 0; i < tasks.Count; i++)
                {
                    // Saved progress is matched to tasks by index. If the save holds more entries
                    // than the current task list, each extra entry logs an error and is skipped
                    // rather than added as a task.
                    if (!Extensions.IsInRange(this.tasks, i))
                    {
                        Debug.LogError("Error loading progress of quest with ID " + ID + ": Task #" + i + " does not exists.");
                        continue;
                    }

                    var serializedTask = tasks[i] as JsonObject;

                    this.tasks[i].progress = JSONHelper.Get(serializedTask, "p", 0);
                }
            }

            // State is not stored for premade quests, so every load leaves the quest active,
            // whatever it was when saved.
            state = QuestState.Active;
        }

        public override JsonObject Serialize()
        {
            // a task's progress changes with nothing marking it, so the quest is written anew each time
            {
                JsonObject quest = new JsonObject();
                JsonArray storeTasks = new JsonArray();

                quest.Add("id", ID);

                if (OwnerID >= 0) quest.Add("ow", OwnerID);

                foreach (var task in tasks)
                {
                    JsonObject serializedTask = new JsonObject();

                    serializedTask.Add("p", task.progress);

                    storeTasks.Add(serializedTask);
                }

                quest.Add("task", storeTasks);

                serialized = quest;
            }

            Debug.Log(serialized);

            return serialized;
        }

        #endregion
    }
}
