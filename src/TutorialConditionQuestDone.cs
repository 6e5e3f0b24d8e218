/*
 * Completes when any NPC among the owner's targets is waiting for a quest whose Quest.ready is
 * set. Begin keeps only the targets that are EntityNPC and completes at once if there are none or
 * one already qualifies. Otherwise every kept customer is rechecked whenever the current player's
 * items update or a customer arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;


public class TutorialConditionQuestDone : Mimenia.SDK.Tutorial.TutorialCondition
{

	public const string Name = "Conditions/QuestDoneCustomer";
	private List<EntityNPC> customers;

	protected override void Begin()
	{
		if (Owner.Targets.Count == 0)
		{
			Debug.LogError("No targets selected. Can't select a quest");
			Complete();
			return;
		}

		customers = new List<EntityNPC>();

		// The backward walk stores customers in reverse target order; Check only needs one match,
		// so the order does not change its result.
		for (int i = Owner.Targets.Count - 1; i >= 0; i--)
		{
			EntityNPC customer = Owner.Targets[i] as EntityNPC;
			if (customer != null)
				customers.Add(customer);
		}
		if (customers.Count == 0)
		{
			Debug.LogError("No customers selected! Aborting!");
			Complete();
			return;
		}

		// Subscribed before the loop, so an early Complete inside the loop still leaves this
		// handler for End to remove.
		Player.Current.Items.ItemsUpdatedEvent += ItemsCheck;

		foreach (EntityNPC entityCustomer in customers)
		{
			if (entityCustomer.IsWaitingForQuest &&
					entityCustomer.Quest.ready)
			{
				Complete();
				return;
			}

			entityCustomer.OnArrived += CustomerCheck;
		}
	}

	private void ItemsCheck(int _pId, int _pCount, StatisticTag pStatisticTag)
	{
		Check();
	}

	private void CustomerCheck(EntityNPC _entityCustomer)
	{
		Check();
	}

	void Check()
	{
		foreach (EntityNPC entityCustomer in customers)
		{
			if (entityCustomer.IsWaitingForQuest &&
					entityCustomer.Quest.ready)
			{
				Complete();
				return;
			}
		}
	}

	protected override void End()
	{
		Player.Current.Items.ItemsUpdatedEvent -= ItemsCheck;
		foreach (EntityNPC entityCustomer in customers)
		{
			entityCustomer.OnArrived -= CustomerCheck;
		}
		customers = null;
	}
}
