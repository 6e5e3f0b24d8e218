/*
 * Drives the feed panel for producers in one of three modes chosen from the tapped producer's
 * state: a working producer shows timers, a ready one shows a harvest sprite, and any other lists
 * its recipes. SetTargets picks the mode and, unless the mode is Timer and the category isn't
 * mass-selectable, gathers same-category producers sharing the tapped one's collector image, with
 * the tapped one first. DragHandle then collects from, or starts jobs on, the targets dragged
 * over.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using System.Collections.Generic;
using UnityEngine;

public class UIProduceInterface : UIFeedBase {
	public enum Mode {
		Timer,
		Collect,
		BeginJob
	}

	private Mode mode;

	[SerializeField]
	private EntityCategory[] massSelectCategories = new EntityCategory[0];

	protected ItemData producing;

	protected override void SetTargets(EntityBase _entity) {
		EntityProducer entityProducer = (EntityProducer)_entity;
		if (entityProducer.IsWorking()) {
			mode = Mode.Timer;
		} else {
			mode = ((!entityProducer.IsReady()) ? Mode.BeginJob : Mode.Collect);
		}
		// A timer for a category outside massSelectCategories uses only the tapped producer.
		if (mode == Mode.Timer && !((IList<EntityCategory>)massSelectCategories).Contains(_entity.EntityData.Category)) {
			target = _entity;
			return;
		}
		Sprite collectorImage = _entity.GetSettings<ComponentJobQueueSettings>().CollectorImage;
		List<EntityBase> entities = _entity.Controller.GetEntities(_entity.EntityData.Category);
		// Walks backwards so that RemoveAt doesn't shift entries that are still to be checked.
		for (int i = entities.Count - 1; i >= 0; i--) {
			ComponentJobQueueSettings settings = entities[i].GetSettings<ComponentJobQueueSettings>();
			if (settings == null || settings.CollectorImage != collectorImage) {
				entities.RemoveAt(i);
			}
		}
		// Moves the tapped producer to the front.
		entities.Remove(_entity);
		entities.Insert(0, _entity);
		targets = entities.ToArray();
	}

	protected override void SetUIInfo(ref FeedUIResult _info) {
		switch (mode) {
		case Mode.Timer:
			_info.ProgressbarTargets = targetJobs;
			break;
		case Mode.Collect:
			_info.HarvestSprite = targetJob.Settings.CollectorImage;
			break;
		case Mode.BeginJob:
			{
				List<ItemCraftData> recipeList = targetJob.Settings.RecipeList;
				if (recipeList.Count > 0) {
					_info.Receipes = recipeList;
					producing = recipeList[0].Item.Data;
				}
				break;
			}
		}
		ShowPanel();
	}

	protected override bool DragHandle(GameObject _mouseObject, int _reciepeId) {
		EntityView view = _mouseObject.GetComponent<EntityView>();
		// producing is set before any check, so it changes even when the drop is rejected.
		producing = ItemDatabase.instance[_reciepeId];
		if (view == null) {
			return false;
		}
		EntityProducer entityProducer = view.Entity as EntityProducer;
		if (entityProducer == null || ((IList<EntityBase>)targets).IndexOf(entityProducer) < 0 || IsInCollectedItem(entityProducer)) {
			return false;
		}
		// For farms, a different farm is refused until something has been collected.
		if (target.EntityData.Category == EntityCategory.Farm && entityProducer != target && CollectedItem.Count == 0) {
			return false;
		}
		switch (mode) {
		case Mode.Collect:
			if (entityProducer.IsReady() && entityProducer.TryCollect()) {
				HidePanelAndItems();
				AddInCollectedItem(entityProducer);
				return true;
			}
			break;
		case Mode.BeginJob:
			if (entityProducer.IsIdle()) {
				HidePanelAndItems();
				// CanStart gets the recipe whose item id matches the dragged one; a producer that
				// can't start is queued instead.
				if (entityProducer.CanStart(entityProducer.jobs.Settings.RecipeList.Find((ItemCraftData x) => x.Item.id == _reciepeId))) {
					entityProducer.StartJob(producing);
				} else {
					StartQueueAdd(entityProducer, producing.icon);
				}
				AddInCollectedItem(entityProducer);
				return true;
			}
			break;
		}
		return false;
	}
}
