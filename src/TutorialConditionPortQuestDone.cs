/*
 * Completes when any active quest of a chosen task manager is ready. It re-checks on item updates,
 * new quests and the manager becoming ready. With AddLackingItems set, it may once grant the items
 * missing for the first active quest and then re-check.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;

public class TutorialConditionPortQuestDone : Mimenia.SDK.Tutorial.TutorialCondition
{

	public const string Name = "Conditions/QuestDoneManager";

	[TypeSerialisedFilter(typeof(TaskManagerBasic), false)]
	public TypeSerialized ManagerType;

	[Tooltip("Добавляет игроку предметы для выполнения квеста если нету ни одного квеста, который он бы мог выполнить")]
	public bool AddLackingItems;

	public bool ContinueIfAlreadyDone = true;

	private TaskManagerBasic mng;
	bool addLacking;

	protected override void Begin()
	{
		mng = (TaskManagerBasic)Player.Current.GetComponent(ManagerType);
		Player.Current.Items.ItemsUpdatedEvent += Check;
		mng.OnQuestNew += Check;
		addLacking = AddLackingItems;
		// If the manager isn't ready, the first check waits for OnReady, whatever
		// ContinueIfAlreadyDone says.
		if (!mng.IsReady)
		{
			mng.OnReady += Check;
			return;
		}
		if (ContinueIfAlreadyDone)
			Check(0, 0, StatisticTag.NONE);
	}

	void Check(QuestInfo q)
	{
		Check(0, 0, StatisticTag.NONE);
	}

	void Check()
	{
		Check(0, 0, StatisticTag.NONE);
	}

	void Check(int _pId, int _pCount, Mimenia.SDK.Plugins.StatisticTag pStatisticTag)
	{
		if (!mng.IsReady)
			return;
		for (int i = mng.ActiveQuests.Count - 1; i >= 0; i--)
		{
			if (!mng.ActiveQuests[i].ready)
				continue;
			Complete();
			return;
		}

		if (addLacking)
		{
			if (mng.ActiveQuests.Count == 0)
			{
				Debug.LogError("No active quests for " + mng.name);
				return;
			}
			var quest = mng.ActiveQuests[0];
			// Each quest task is cast to an Item. The result of NotEnought is what gets added,
			// tagged TUTORIAL.
			var reqItems = new Mimenia.SDK.Items.Item[quest.tasks.Count];
			for (int i = reqItems.Length - 1; i >= 0; i--)
				reqItems[i] = (Mimenia.SDK.Items.Item)quest.tasks[i];
			reqItems = Player.Current.Items.NotEnought(reqItems);
			Player.Current.Items.AddItems(reqItems, statisticTag:Mimenia.SDK.Plugins.StatisticTag.TUTORIAL);
			// Clearing the flag before the recursive check limits the grant to one per Begin.
			addLacking = false;
			Check(0, 0, StatisticTag.NONE);
		}

	}


	protected override void End()
	{
		Player.Current.Items.ItemsUpdatedEvent -= Check;
		mng.OnQuestNew -= Check;
		mng.OnReady -= Check;
	}


}
