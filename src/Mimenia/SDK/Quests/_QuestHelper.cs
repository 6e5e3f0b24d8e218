/*
 * Extension helpers turn a quest's task and reward lists into Item arrays and exchange required
 * items for rewards. TryExchangeItems shows the storage-extension UI when the required items could
 * be removed but the rewards could not be added. Otherwise it pays the required items, and its
 * payment callback adds the rewards and runs the success action.
 */
using Mimenia.SDK.Items;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    public static class _QuestHelper
    {
        public static Item[] ToItems(this IList<QuestTask> _tasks)
        {
            Item[] items = new Item[_tasks.Count];

            // Each item keeps its list index, and an empty list gives an empty array.
            for (int i = _tasks.Count - 1; i >= 0; i--)
            {
                items[i] = _tasks[i].Item;
            }

            return items;
        }

        public static Item[] ToItems(this IList<QuestReward> _tasks)
        {
            Item[] items = new Item[_tasks.Count];

            for (int i = _tasks.Count - 1; i >= 0; i--)
            {
                items[i] = _tasks[i].Item;
            }

            return items;
        }

        public static void TryExchangeItems(
            this QuestInfo _quest,
            Action _onSuccess = null,
            Player _player = null,
            GameObject _target = null,
            Items.ProcessMethod _method = Items.ProcessMethod.Reject
            )
        {
            if (_player == null) _player = Player.Current;

            var requiredItems = _quest.tasks.ToItems();
            var rewardItems = _quest.rewards.ToItems();

            // Reward cant be added
            if (_player.Items.CanRemoveItems(requiredItems, 1) && _player.Items.CanAddItems(rewardItems, _method) == false)
            {
                UIExtendStorageInterface.Show();
                return;
            }

            // Rewards are granted only inside this callback, so nothing is added unless
            // Payment.Pay invokes it; both the payment and the grant carry the QUEST statistic
            // tag.
            Payment.Pay(
                requiredItems,
                Plugins.StatisticTag.QUEST,
                delegate
                {
                    _player.Items.AddItems(rewardItems, _target, tag: Plugins.StatisticTag.QUEST);

                    _onSuccess.Execute();
                },
                target: _target
                );
        }
    }
}
