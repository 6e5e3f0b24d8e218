using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     A quest generator of the task database: the quests of one giver, its designer's quests in their order, then
    ///     quests made at random from its tasks (each item up to its count), paid in each currency by the formula of the
    ///     quest type of the items' worth.
    /// </summary>
    public class TaskData : DatabaseEntry
    {
        public QuestType Category;

        /// <summary>The items its quests ask, each up to its count</summary>
        public List<QuestTask> Tasks = new List<QuestTask>();

        /// <summary>How many of the tasks a quest asks at most</summary>
        public int TasksMax = 1;

        public List<PremadeQuest> PremadeQuests = new List<PremadeQuest>();

        /// <summary>A new quest of 1 to TasksMax of the tasks, 1 to the task's count of each item</summary>
        public QuestInfo Generate()
        {
            var _quest = new QuestInfo { type = Category, Owner = this };
            foreach (var _task in Tasks.OrderBy(t => Random.value).Take(Random.Range(1, TasksMax + 1)))
            {
                _quest.tasks.Add(new QuestTask(_task.itemID, Random.Range(1, _task.itemCount + 1)));
            }
            var _worth = new Expression.Arg("price", _quest.tasks.Sum(t => t.Data.BasicPrice * t.itemCount));
            foreach (var _reward in TaskDatabase.instance.Settings.Find(s => s.Category == Category).CurrencyRewards)
            {
                _quest.rewards.Add(new QuestReward(_reward.Type, Mathf.Max(1, Mathf.RoundToInt(_reward.PriceFormula.Evaluate(_worth)))));
            }
            return _quest;
        }

        public override List<ScriptableObject> ComponentList()
        {
            return null;
        }

        public override string GetCategoryKey()
        {
            return Category.ToString();
        }

        public override byte GetCategoryID()
        {
            return (byte)Category;
        }

        public override void SetCategory(byte _categoryID)
        {
            Category = (QuestType)_categoryID;
        }
    }
}
