/*
 * Shows the snowman's visuals: the Animator follows the owner's state, and in UPGRADE only the
 * sprite renderers configured for acquired item ids are visible. Init binds the owner and calls
 * OnEnable, which applies the current state at once. When items are acquired, a puff plays at each
 * matching renderer before the view refreshes.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

public class EntitySnowmanView : MonoBehaviour, IEntityView
{
	[NonSerialized]
	public EntitySnowman Owner;
	public Animator Anim;
	public StringHashed Idle = "stay";
	public StringHashed Build = "birth_1";

	/// <summary>
	/// Records that UpdateView hid renderers, so leaving UPGRADE turns them all back on a single
	/// time.
	/// </summary>
	private bool renderersDisabled;

	[SerializeField]
	private ItemModifier[] mods = new ItemModifier[0];

	/// <summary>
	/// Links an item id to the renderers and sprites shown once that item is acquired.
	/// </summary>
	[Serializable]
	private class ItemModifier
	{
		[Id(typeof(ItemDatabase))]
		public int ItemID;
		public SpriteLink[] Links = new SpriteLink[0];

		[Serializable]
		public class SpriteLink
		{
			public SpriteRenderer Renderer;
			public Sprite Sprite;
		}
	}

	private void Reset()
	{
		Anim = GetComponentInChildren<Animator>(true);
	}

	public void Init(EntityBase _base, EntityData _data)
	{
		Owner = _base as EntitySnowman;
		OnEnable();
	}

	void OnEnable()
	{
		if (Owner == null) return;
		// Unsubscribing first keeps repeated Init or enable calls from adding duplicate handlers.
		OnDisable();
		Owner.OnStateChangedEvent += StateChanged;
		Owner.OnItemAcquired += Sold;
		StateChanged(Owner, Owner.CurrentEntityState);
	}

	void OnDisable()
	{
		if (Owner == null) return;
		Owner.OnStateChangedEvent -= StateChanged;
		Owner.OnItemAcquired -= Sold;
	}

	private void Sold(Item[] _items)
	{
		for (int i = 0; i < mods.Length; i++)
		{
			ItemModifier mod = mods[i];
			// Mods whose item is not among those just sold are skipped.
			if (!Array.Exists(_items, _item => _item.id == mod.ItemID)) continue;
			foreach (var link in mod.Links)
			{
				ClickerObjectBase.PlayPuff(link.Renderer.transform.position);
			}
		}
		UpdateView();
	}

	public void UpdateView()
	{
		// Hides every renderer, then shows the acquired ones: with mods for items 3 and 7 and
		// ItemsAcquired holding 7, only item 7's renderers end up enabled, with their sprites set.
		renderersDisabled = true;
		for (int i = 0; i < mods.Length; i++)
		{
			foreach (var link in mods[i].Links)
			{
				link.Renderer.enabled = false;
			}
		}
		for (int i = 0; i < mods.Length; i++)
		{
			ItemModifier mod = mods[i];
			if (Owner.ItemsAcquired.Contains(mod.ItemID))
			{
				foreach (var link in mod.Links)
				{
					link.Renderer.enabled = true;
					link.Renderer.sprite = link.Sprite;
				}
			}
		}
	}

	private void StateChanged(EntityBase _entityBase, EntityState _entityState)
	{
		switch (_entityState)
		{
			case EntityState.UPGRADE:
				{
					Anim.Play(Build.Hash);
					UpdateView();
				}
				break;
			default:
				{
					// Outside UPGRADE every configured renderer is shown again.
					if (renderersDisabled)
					{
						for (int i = 0; i < mods.Length; i++)
						{
							foreach (var link in mods[i].Links)
							{
								link.Renderer.enabled = true;
							}
						}
						renderersDisabled = false;
					}
					Anim.Play(Idle.Hash);
				}
				break;
		}
	}
}
