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

		EntityBoard mng;
		bool addLacking;
		
		public bool ContinueIfAlreadyDone = true;
		
		protected override void Begin()
		{
			foreach (EntityBase entity in this.Owner.Targets)
			{
				mng = entity as EntityBoard;
				if (mng != null)
					break;
			}
			if (mng == null)
			{
				Debug.LogError("No EntityBoard selected");
				this.Complete();
                return;
			}
			
			Player.Current.Items.ItemsUpdatedEvent += Check;
			mng.OnGenerateTasks += Check;
			addLacking = AddLackingItems;
			
			if (!mng.IsAvailable)
			{
				mng.OnAvailable += Check;
			}
			else
			{
				if (ContinueIfAlreadyDone)
					Check(0, 0, StatisticTag.DEFAULT);
			}
		}
		private void Check(EntityBoard _entityBoard){Check(0,0, StatisticTag.DEFAULT);}
		private void Check(){Check(0,0, StatisticTag.DEFAULT);}
		private void Check(int _pId, int _pCount, StatisticTag pStatisticTag)
		{
			if (!mng.IsAvailable)
				return;
			
			foreach (QuestInfo task in mng.Tasks)
			{
				if (!task.ready)
					continue;
				
				this.Complete();
				return;
			}
			
			if (addLacking)
			{
				if (mng.Tasks.Length == 0)
				{
					Debug.LogError("No active quests for "+mng.name);
					return;
				}
				QuestInfo quest = mng.Tasks[0];
				Item[] items = new Item[quest.tasks.Count];
				for (int i = items.Length-1;i >= 0;--i)
					items[i] = (Item)quest.tasks[i];
				
				items = Player.Current.Items.NotEnought(items);
				Player.Current.Items.AddItems(items, null, StatisticTag.TUTORIAL, ProcessMethod.NoCheck, DisplayType.Normal);
                addLacking = false;
				
				Check(0, 0, StatisticTag.DEFAULT); //Перепроверяем
			}
		}
		
		protected override void End()
		{
			if (mng == null) return;
			Player.Current.Items.ItemsUpdatedEvent -= Check;
			mng.OnGenerateTasks -= Check;
			mng.OnAvailable -= Check;
		}
	}
}
