using System.Collections.Generic;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The quests' tasks and, per quest type, how their rewards in each currency are priced.
    /// </summary>
    public class TaskDatabase : Database
    {
        public List<TaskCategorySettings> Settings = new List<TaskCategorySettings>();

        public static TaskDatabase instance
        {
            get { return DataManager.tasks; }
        }

        public new TaskData this[int _id]
        {
            get { return base[_id] as TaskData; }
        }

        public override string GetCategory(byte _index)
        {
            return ((QuestType)_index).ToString();
        }
    }
}
