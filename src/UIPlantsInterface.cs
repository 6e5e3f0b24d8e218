/*
 * Drives the feed panel for plants. SetTargets gathers plants of the tapped plant's category that
 * share its first recipe's tag mask, with the tapped plant first. SetUIInfo offers a dead plant's
 * required item as the only recipe, or opens the progress window for a live plant without a drop.
 * DragHandle collects each dead plant the drag passes over and queues those whose Collect(false)
 * returns false, so that ReciepeDragEnd pays for the whole queue at once.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPlantsInterface : UIFeedBase {
	private bool isDead;

	private int itemGroup;

	private bool isFirst;

	private ItemData _itemRequired;

	protected override bool DragHandle(GameObject _object, int _reciepeId) {
		HidePanelAndItems();
		EntityPlant entityPlant = CheckPlantTargets(_object);
		// The plant must be a target, must be the opened plant until the first plant has been
		// handled, must need the same item as the opened plant (any item once OnClose has reset
		// it), must be dead, and the panel must be in dead mode.
		if (entityPlant != null && (entityPlant == target || !isFirst) && (_itemRequired == null || _itemRequired == entityPlant.ItemRequired) && entityPlant.IsDead && isDead) {
			isFirst = false;
			if (!entityPlant.Collect(false)) {
				StartQueueAdd(entityPlant, entityPlant.ItemRequired.icon);
			}
			AddInCollectedItem(entityPlant);
		}
		return false;
	}

	protected override void SetTargets(EntityBase _entity) {
		List<EntityBase> entities = Player.Current.Entities.GetEntities(_entity.EntityData.Category, _entity.GetData<ComponentJobQueueData>().Settings.RecipeList[0].Item.Data.TagMask);
		// The array is sized before _entity is removed from the list, leaving room for _entity in
		// slot 0 and the remaining plants from slot 1 on.
		targets = new EntityBase[entities.Count];
		entities.Remove(_entity);
		targets[0] = _entity;
		for (int i = 0; i < entities.Count; i++) {
			targets[i + 1] = entities[i];
		}
		isFirst = true;
		_itemRequired = (target as EntityPlant).ItemRequired;
	}

	private EntityPlant CheckPlantTargets(GameObject _object) {
		foreach (EntityBase entityBase in targets) {
			EntityPlant entityPlant = (EntityPlant)entityBase;
			if (entityBase.ViewGameObject == _object) {
				return entityPlant;
			}
		}
		return null;
	}

	protected override void SetUIInfo(ref UIFeedBase.FeedUIResult _info) {
		itemGroup = target.GetData<ComponentJobQueueData>().Settings.RecipeList[0].Item.Data.TagMask;
		EntityPlant entityPlant = (EntityPlant)target;
		if (entityPlant.IsDead) {
			_info.Receipes = new List<ItemCraftData> {
				new ItemCraftData(entityPlant.ItemRequired)
			};
			isDead = true;
		} else {
			// A live plant with a drop puts the panel in live mode; otherwise the progress window
			// opens in its place.
			if (targetJob.GotDrop()) {
				isDead = false;
			} else {
				GUIManager.Instance.OpenWindow<UIProgressInterface>(target);
			}
		}
		ShowPanel();
	}

	protected override void InitReciept(List<ItemCraftData> _reciept) {
		int index = -1;
		foreach (ItemCraftData recipe in _reciept) {
			ReceipeItem receipeItem = RecieptItems.getElement(++index, true).GetComponent<ReceipeItem>();
			Sprite sprite = GetSawingIcon(target);
			// A recipe with components shows and tags its first component, otherwise its output
			// item.
			Sprite icon = ((recipe.Components.Count <= 0) ? recipe.Item.Data.icon : recipe.Components[0].Data.icon);
			int itemId = ((recipe.Components.Count <= 0) ? recipe.Item.id : recipe.Components[0].id);
			receipeItem.ActiveBG(true);
			receipeItem.Init(sprite ?? icon, target, null, true, itemId);
		}
	}

	protected override void ReciepeDragEnd(int _recipeID, bool _isCanceled) {
		if (startQueue != null) {
			// The price count equals the number of queued plants, e.g. three queued plants cost 3
			// of the dragged recipe's item.
			Item item = new Item(ItemDatabase.instance[_recipeID], startQueue.Count);
			List<EntityBase> queue = startQueue;
			Payment.Pay(new List<Item> {
				item
			}, StatisticTag.QuickFinish, delegate {
				foreach (EntityCollectable entityCollectable in queue) {
					entityCollectable.Collect();
				}
			}, null, startQueue[0].ViewGameObject);
			// Cleared right after Pay is called, whether or not its callback has run yet.
			StartQueueClear();
		}
		base.ReciepeDragEnd(_recipeID, _isCanceled);
	}

	public override void OnClose() {
		base.OnClose();
		// Reset so the next DragHandle doesn't match plants against the previous plant's required
		// item.
		_itemRequired = null;
	}
}
