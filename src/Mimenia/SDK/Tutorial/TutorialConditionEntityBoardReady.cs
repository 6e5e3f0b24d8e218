/*
 * Completes a tutorial step once the first EntityBoard among the owner's targets has a ready
 * quest. Checks rerun when player items change, the board generates tasks or becomes available.
 * Optionally the items still missing for the board's first quest are granted once, then the check
 * repeats.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK.Tutorial
{
	public class TutorialConditionEntityBoardReady : TutorialCondition
	{
		public const string Name = "Behaviour/EntityBoard_Ready";
		
		[Tooltip("Добавляет игроку предметы для выполнения квеста если нету ни одного квеста, который он бы мог выполнить")]
		public bool AddLackingItems = false;

		/// <summary>
		/// Set in Begin to the first EntityBoard target; End skips unsubscribing while it is null.
		/// </summary>
		EntityBoard board;
		/// <summary>
		/// Run-local copy of AddLackingItems, cleared after one grant.
		/// </summary>
		bool addLacking;
		
		/// <summary>
		/// If false and the board is already available, nothing is checked until an event fires.
		/// </summary>
		public bool ContinueIfAlreadyDone = true;
		
		protected override void Begin()
		{
			foreach (EntityBase entity in this.Owner.Targets)
			{
				board = entity as EntityBoard;
				if (board != null)
					break;
			}
			if (board == null)
			{
				Debug.LogError("No EntityBoard selected");
				this.Complete();
                return;
			}
			
			Player.Current.Items.ItemsUpdatedEvent += Check;
			board.OnGenerateTasks += Check;
			addLacking = AddLackingItems;
			
			if (!board.IsAvailable)
			{
				board.OnAvailable += Check;
			}
			else
			{
				if (ContinueIfAlreadyDone)
					Check(0, 0, StatisticTag.DEFAULT);
			}
		}
		private void Check(EntityBoard _entityBoard){Check(0,0, StatisticTag.DEFAULT);}
		private void Check(){Check(0,0, StatisticTag.DEFAULT);}
		/// <summary>
		/// Event arguments are ignored.
		/// </summary>
		private void Check(int _pId, int _pCount, StatisticTag pStatisticTag)
		{
			if (!board.IsAvailable)
				return;
			
			foreach (QuestInfo task in board.Tasks)
			{
				if (!task.ready)
					continue;
				
				this.Complete();
				return;
			}
			
			if (addLacking)
			{
				if (board.Tasks.Length == 0)
				{
					Debug.LogError("No active quests for "+board.name);
					return;
				}
				QuestInfo quest = board.Tasks[0];
				Item[] items = new Item[quest.tasks.Count];
				for (int i = items.Length-1;i >= 0;--i)
					items[i] = (Item)quest.tasks[i];
				
				// Keeps only the shortfall of the quest's items, which is added without checks.
				items = Player.Current.Items.NotEnought(items);
				Player.Current.Items.AddItems(items, null, StatisticTag.TUTORIAL, ProcessMethod.NoCheck, DisplayType.Normal);
                addLacking = false;
				
				// The nested call sees addLacking false, so it cannot grant again.
				Check(0, 0, StatisticTag.DEFAULT); //Перепроверяем
			}
		}
		
		protected override void End()
		{
			if (board == null) return;
			Player.Current.Items.ItemsUpdatedEvent -= Check;
			board.OnGenerateTasks -= Check;
			board.OnAvailable -= Check;
		}
	}
}
