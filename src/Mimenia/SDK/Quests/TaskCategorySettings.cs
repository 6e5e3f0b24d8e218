using System;
using System.Collections.Generic;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The reward prices of one quest type, one formula per currency.
    /// </summary>
    [Serializable]
    public class TaskCategorySettings
    {
        public QuestType Category;
        public List<TaskCurrencyReward> CurrencyRewards = new List<TaskCurrencyReward>();
    }
}
