/*
 * Maps quest reward and task types onto the item system. The Items reward and the item tasks
 * resolve to the ItemCategory type and the ItemDatabase instance, and every other type resolves to
 * null. Progress for item sell and get tasks is read live from the current player's items, so
 * those tasks are not flagged for saved progress.
 */
using Mimenia.SDK.Items;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Mimenia.SDK.Quests {
	public static class QuestConnections {
		#region category related
		/// <summary>
		/// Any reward type other than Items yields null, so callers must check for null before
		/// using the result.
		/// </summary>
		public static Type GetQuestObjectCategory(QuestRewardType type)
		{
			if (type == QuestRewardType.Items)
				return typeof(Mimenia.SDK.Items.ItemCategory);
			else
				return null;
		}

		public static Type GetQuestObjectCategory(QuestTaskType type)
		{
			if (type == QuestTaskType.Items_Get || type == QuestTaskType.Items_Sell || type == QuestTaskType.Items_Use)
				return typeof(Mimenia.SDK.Items.ItemCategory);
			else
				return null;
		}
		#endregion


		#region DB related
		public static Database GetQuestObjectDB(QuestRewardType type)
		{
			if (type == QuestRewardType.Items)
				return ItemDatabase.instance;
			else
				return null;
		}

		public static Database GetQuestObjectDB(QuestTaskType type)
		{
			if (type == QuestTaskType.Items_Get || type == QuestTaskType.Items_Sell || type == QuestTaskType.Items_Use)
				return ItemDatabase.instance;
			else
				return null;
		}
		#endregion


		#region task
		public static List<int> GetAvaliableTasks(QuestTaskType task, List<int> categoryList)
		{
			List<int> res = new List<int>();
			if (task == QuestTaskType.Items_Sell) {
				List<ItemCategory> cl = new List<ItemCategory> ();
				foreach (int c in categoryList) {
					cl.Add ((ItemCategory)c);
				}
		
			}
			return res;
		}
		#endregion

		public static bool CheckQuestGiverUnlock(QuestType type, byte id)
		{
			return true;
		}

		/// <summary>
		/// Items_Sell and Items_Get return false because GetTaskProgress recomputes their progress
		/// from the inventory. Items_Use and every other type return true.
		/// </summary>
		public static bool NeedSaveProgress(QuestTaskType type)
		{
			return !(
				type == QuestTaskType.Items_Sell 
				|| type == QuestTaskType.Items_Get);
		}

		public static int GetTaskProgress(QuestTask task)
		{
			if (task.type == QuestTaskType.Items_Sell || task.type == QuestTaskType.Items_Get) {
				// Progress is the current player's count of task.itemID, as reported by ItemCount.
				return Player.Current.Items.ItemCount (task.itemID);
			} else
				return 0;
		}

		public static Sprite GetQuestIcon(QuestType type, byte giver)
		{
			return null;
		}

		#region Life Cycle
		public static void SetPending(QuestInfo quest)
		{
			
		}

		public static void SetActive(QuestInfo quest)
		{
			
		}
		public static void SetActiveOnLoad(QuestInfo quest)
		{

		}

		public static bool SetDone(QuestInfo quest)
		{
			return true;
		}
		#endregion
	}
}
