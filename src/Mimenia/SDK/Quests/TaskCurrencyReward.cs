using System;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     How much of a currency a quest's reward gives: the currency and the formula of its price.
    /// </summary>
    [Serializable]
    public class TaskCurrencyReward
    {
        public ItemData Type;
        public Expression PriceFormula;
    }
}
