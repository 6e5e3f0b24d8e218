/*
 * Runs a feed window for garbage entities. SetUIInfo records the item the target needs and offers
 * it as the only recipe. SetTargets lists every entity of the target's category, target first.
 * Each drag over a matching entity collects it or queues it, and when the drag ends, Payment.Pay
 * is charged one item per queued entity with a callback that collects them.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

public class UIGarbageInterface : UIFeedBase
{
	public bool IsQuestRequired = false;
	public QuestData QuestRequired;
	public StringLocale OnBlockedMessage;

	private bool isFirst;
	private int itemId;

	protected override bool DragHandle(GameObject _mouseObject, int _reciepeId)
	{
		EntityGarbage entityGarbage = CheckGarbage(_mouseObject);
		// Until the first successful drop, only the window's own target accepts the drag.
		if (isFirst && entityGarbage != null && target != entityGarbage)
		{
			return false;
		}
		if (entityGarbage != null)
		{
			isFirst = false;
			HidePanelAndItems();

			// An entity whose Collect returns false is queued for payment. Either way it is marked
			// collected, so CheckGarbage skips it afterwards.
			if (!entityGarbage.Collect())
			{
				StartQueueAdd(entityGarbage, entityGarbage.ItemRequired.icon);
			}

			AddInCollectedItem(entityGarbage);
		}
		return false;
	}

	protected override void ReciepeDragEnd(int _recipeID, bool _isCanceled)
	{
		if (startQueue != null)
		{
			Item item = new Item(ItemDatabase.instance[_recipeID], startQueue.Count);
			var items = new List<Item> {item};
			// The queue is captured locally because StartQueueClear runs before the payment
			// callback may use it.
			var queue = startQueue;
			
			Payment.Pay(items, StatisticTag.FOUND__TO_BAG, () =>
			{
				foreach (EntityCollectable entityCollectable in queue)
				{
					entityCollectable.Collect(true);
				}
			}, null, startQueue[0].ViewGameObject);

			StartQueueClear();
		}
		base.ReciepeDragEnd(_recipeID, _isCanceled);
	}

	protected override void InitReciept(List<ItemCraftData> _reciept)
	{
		int counter = -1;
		foreach (ItemCraftData reciept in _reciept)
		{
			ReceipeItem rp = RecieptItems.getElement(++counter).GetComponent<ReceipeItem>();
			Sprite sawingIcon = GetSawingIcon(target);
			Sprite iconSprite = reciept.Components.Count > 0 ? reciept.Components[0].Data.icon : reciept.Item.Data.icon;
			int itemId = reciept.Components.Count > 0 ? reciept.Components[0].id : reciept.Item.id;

			rp.ActiveBG(true);
			rp.Init(sawingIcon ?? iconSprite, target, null, true, itemId);
		}
	}

	private EntityGarbage CheckGarbage(GameObject _object)
	{

		foreach (EntityBase entity in targets)
		{
			// The cast assumes every target is an EntityGarbage.
			EntityGarbage entityGarbage = (EntityGarbage) entity;
			if (IsInCollectedItem(entity) || entity.ViewObject == null ||
			    entity.ViewGameObject != _object || itemId != entityGarbage.ItemRequired.id)
			{
				continue;
			}
			return entityGarbage;
		}
		return null;
	}

	protected override void SetTargets(EntityBase _entity)
	{
		List<EntityBase> entities = Player.Current.Entities.GetEntities(_entity.EntityData.Category);
		targets = new EntityBase[entities.Count];

		// This puts the clicked entity first. For example, [A, B, C] clicked on B gives targets
		// [B, A, C].
		entities.Remove(_entity);
		targets[0] = _entity;
		for (int i = 0; i < entities.Count; i++)
		{
			targets[i+1] = entities[i];
		}

		isFirst = true;
	}

	protected override void SetUIInfo(ref FeedUIResult _info)
	{
		EntityGarbage entityGarbage = (EntityGarbage) target;
		// CheckGarbage matches entities against this id, so only garbage needing the same item can
		// be dragged onto.
		itemId = entityGarbage.ItemRequired.id;
		_info.Receipes = new List<ItemCraftData>{new ItemCraftData(entityGarbage.ItemRequired)};
		ShowPanel();
	}
}
