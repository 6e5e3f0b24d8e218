/*
 * Adds the active-quest list button for the root quest's orders to the owner's UI targets, then
 * completes. If there is no quest list or it has no entries, it completes without adding a target.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Utils;

public class TutorialActionShowQuestITem : TutorialAction
{
	public const string Name = "CB/ShowQuestItem";

	protected override void Begin()
	{
		UIActiveQuest questList = UIActiveQuest.instance;
		if (questList == null)
		{
			Complete();
			return;
		}

		if (questList.QuestGuiList.entries.Count < 1)
		{
			Complete();
			return;
		}

		UiActiveQuestButton button = null;

		List<QuestActionsOrder> aOrder = new List<QuestActionsOrder>();

		CBQuestManager.QuestList[] lists = Mimenia.SDK.Player.Current.Quests.AllQuests;
        foreach (var list in lists)
		{
			var orders = list.GetCurrents();
            
            aOrder.AddRange(orders);
		}
		
		// Takes one button per current order across all quest lists; the last button whose orders
		// match the root's is kept.
		for (int i = 0; i < aOrder.Count; i++)
		{
			UiActiveQuestButton b = (UiActiveQuestButton)questList.QuestGuiList.getElement(i, true);

			if (b.QuestActionsOrder == (this.Root as QuestActions).Orders)
			{
				button = b;
			}
		}

		if (button == null)
		{
			// With no match, the first button is reinitialised with the root's orders and used
			// instead.
			button = (UiActiveQuestButton)questList.QuestGuiList.getElement(0, true);
			button.Init((this.Root as QuestActions).Orders, false);
		}
		Owner.UITargets.Add(button.gameObject);

		GameCamera.UpdateRestrictions();

		Complete();
	}

}
