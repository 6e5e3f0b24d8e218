/*
 * Fills a produce window's recipe slots with DragItemPrefab entries. For each recipe it shows
 * either its first component with a required count or the product item, along with the target's
 * category and how many of that item the player holds.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities.Components;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class UIClickers : UIProduceInterface
{
	protected override void InitReciept(List<ItemCraftData> _reciept)
	{
		getRecieptItems.Clear();
		SetAxis(_reciept.Count > 2);
		int counter = -1;
		foreach (ItemCraftData itemCraftData in _reciept)
		{
			// The counter starts at -1, so the first recipe fills slot 0.
			DragItemPrefab rp = RecieptItems.getElement(++counter).GetComponent<DragItemPrefab>();
			Sprite sawingIcon = GetSawingIcon(target);
			// A required count is passed only when the list has one entry and that entry has
			// components. Every other entry shows its product item instead.
			if (itemCraftData.Components.Count > 0 && _reciept.Count == 1)
			{
				Sprite iconSprite = itemCraftData.Components.Count > 0 ? itemCraftData.Components[0].Data.icon : itemCraftData.Item.Data.icon;
				int itemId = itemCraftData.Components.Count > 0 ? itemCraftData.Components[0].id : itemCraftData.Item.id;
				rp.Init(sawingIcon ?? iconSprite, target.EntityData.Category, (int)itemCraftData.Components[0].Count, Player.Current.Items.ItemCount(itemId), itemId);
			}
			else
			{
				Sprite iconSprite = itemCraftData.Item.Data.icon;
				int itemId = itemCraftData.Item.id;
				rp.Init(sawingIcon ?? iconSprite, target.EntityData.Category, Player.Current.Items.ItemCount(itemId), itemId, false);
			}
		}
	}
}
