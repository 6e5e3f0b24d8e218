/*
 * Implements a citizen entity that, while in the UPGRADE state, collects the item ids of quests
 * sold to the Santa entity and raises OnItemAcquired with those items. A tap is routed to Santa,
 * to this entity's own quest interface, or to the grot's quest, in that order. It takes a quest
 * only when it holds none and the player has a premade task for MainGenerator, and completing a
 * quest immediately tries to take the next one. Acquired ids are saved under key "i" only in
 * UPGRADE state.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Data;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Helpers.Background;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;

public class EntitySnowman : EntityCitizen, ITouristSpot
{
	public List<int> ItemsAcquired = new List<int>();

	public event Action<Item[]> OnItemAcquired;

	protected override void Init()
	{
		base.Init();
		IsTemporary = false;
		OnGlobalSold += Sold;

		GetData<ComponentMapObjectData>().OnSelectFirst += OnTap;
	}

	private bool OnTap(bool _b)
	{
		// In UPGRADE, a tap goes to Santa: select it if its view exists, otherwise show a hint and
		// pan the camera to the sleds.
		if (CurrentEntityState == EntityState.UPGRADE)
		{
			var santa = Player.Entities.GetEntity<EntitySanta>();
			if (santa == null)
				return true;
			if (santa.ViewObject != null)
				santa.GetData<ComponentMapObjectData>().OnObjectSelect();
			else
			{
				SoaringText.instance.Init(Language.Get("tut5SantaFirst"));
				GameCamera.instance.ShowObject(Player.Entities.GetEntity<EntitySleds>().ViewObjectTransform, null, true, TargetCameraPositioning: true);
			}
			return true;
		}

		if (Quest != null)
		{
			UIMobsInterface.Show(this);
			return true;
		}

		// With no own quest, a pending grot quest takes the tap; false is returned when no case
		// applies.
		var grot = Player.Entities.GetEntity<EntityGrot>();
		if (grot != null && grot.Quest != null)
		{
			GameCamera.instance.ShowObject(grot.ViewObjectTransform, null, false, TargetCameraPositioning: true);
			grot.OnTap(true);
			return true;
		}

		return false;
	}

	public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
	{
		base.Destroy(_isClearing, _removeViewObject);
		// Removes the handler added in Init, so a destroyed snowman stops collecting items.
		OnGlobalSold -= Sold;
	}

	private void Sold(EntityNPC _entityNpc, QuestInfo _questInfo)
	{
		// Only sales to Santa made during UPGRADE add items.
		if (!(_entityNpc is EntitySanta) || CurrentEntityState != EntityState.UPGRADE)
			return;

		foreach (var task in _questInfo.tasks)
		{
			ItemsAcquired.AddOnce(task.Item.id);
		}

		OnItemAcquired.Execute(_QuestHelper.ToItems(_questInfo.tasks));
	}

	protected override void TakeQuest()
	{
		if (!CanTakeQuest())
			return;
		Quest = MakeQuest();
		// MakeQuest may give null, in which case nothing is registered or reminded.
		if (Quest == null)
			return;
		CurrentCustomers.Add(this);
		onQuestRemind.Execute(this, Quest, false);
	}

	public override void MoveStart()
	{
		base.MoveStart();
		if (unit == null || CurrentEntityState == EntityState.IDLE)
		{
			if (Quest != null)
				onQuestRemind.Execute(this, Quest, false);
			else
				Bubbles.Hide(BubbleNode, "task");
		}
	}

	protected override bool CanTakeQuest()
	{
		return Quest == null && Player.Tasks.GotPremade(MainGenerator);
	}

	protected override void CompleteQuest()
	{
		base.CompleteQuest();
		// Chains quests: a completed quest is followed at once by an attempt to take the next.
		TakeQuest();
	}

	protected override void OnViewEnable()
	{
		base.OnViewEnable();

		// Puts the map object on the clickable layer so taps reach OnTap.
		map.mapObject.gameObject.layer = LayersManager.clickableLayer;

		if (Quest != null && ViewObject != null)
			onQuestRemind.Execute(this, Quest, false);
	}

	protected override void OnStop(Unit _unit)
	{
		// Clearing isMoving first makes the arrival events fire once per move.
		if (isMoving)
		{
			isMoving = false;
			map.IsClickableReset(this);
			onGlobalArrived.Execute(this);
			onArrived.Execute(this);
		}
		Target = null;
		PlayHello(unit.appearance.IdleAnimationStates.GetRandom());

		if (Quest != null && onQuestRemind != null && _unit != null)
			onQuestRemind(this, Quest, true);
	}

	public override JsonObject Serialize()
	{
		var json = base.Serialize();
		// Outside UPGRADE no "i" key is written, so a reload leaves ItemsAcquired empty.
		if (CurrentEntityState != EntityState.UPGRADE)
			return json;

		var items = new JsonArray(ItemsAcquired.Count);
		foreach (var id in ItemsAcquired)
		{
			items.Add(id);
		}

		json["i"] = items;
		return json;
	}

	public override void Deserialize(JsonObject _data)
	{
		base.Deserialize(_data);
		// Clearing first keeps ids from earlier loads out of the list.
		ItemsAcquired.Clear();

		var items = _data.Get<JsonArray>("i");
		if (items != null)
			foreach (var entry in items)
			{
				ItemsAcquired.Add(entry.Cast(-1));
			}
	}

	public Vector3 GetTargetPosition()
	{
		// Offsets the target one unit along x and z from the view.
		return ViewObjectPosition + new Vector3(1, 0, 1);
	}

	public Vector3 GetTargetNearPosition()
	{
		return map.RandomBorderPosition(true, 0.5f);
	}
}
