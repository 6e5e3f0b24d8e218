/*
 * Shows one required item in a cost list: how many the player holds against how many are needed
 * and, when short, a buy button priced in hard currency for the shortfall. Init stores the
 * purchase context and calls CheckEnough. A completed purchase runs CheckEnough again and then the
 * caller's refresh callback.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPrefab : ItemPrefab
{
	[SerializeField]
	protected Text price;

	[SerializeField]
	protected Button buyItemButton;

	[SerializeField]
	protected Image okImage;

	protected Item myItem;

	protected int gemPrice;

	protected Action refreshParent;

	[SerializeField]
	private GameObject forItems;

	[SerializeField]
	private GameObject forCurrency;

	[SerializeField]
	protected Button ImageButton;

	private StatisticTag myTag;

	private GameObject myObject;

	private void Awake()
	{
		if (ImageButton == null)
		{
			UnityEngine.Debug.LogWarning("нет кнопки " + base.gameObject.name);
		}
		else
		{
			// Tapping the image opens the item hint window, but only for items whose category is
			// Common or higher.
			ImageButton.onClick.AddListener(delegate
			{
				if (myItem.Data.Category >= ItemCategory.Common)
				{
					GUIManager.Instance.GetWindow<UIItemHInt>().Init(myItem);
				}
			});
		}
	}

	private void BuyItem()
	{
		// On a completed purchase the counts are re-read and the owner is told to refresh.
		Payment.FastPurchaseShortage(myItem, myTag, delegate
		{
			CheckEnough();
			RefreshParent();
		}, myObject);
	}

	protected virtual void CheckEnough()
	{
		// Example: need 5 and have 3 gives "3/5" in the bad colour, hides the ok mark and shows
		// the buy button. If either count is above 999, only the needed count is shown, e.g. "5".
		int need = (int)myItem.Count;
		int have = Player.Current.Items.ItemCount(myItem.id);
		bool enough = need <= have;
		countText.color = (enough ? GUIItem.GoodColor : GUIItem.BadColor);
		if (have > 999 || need > 999)
		{
			countText.text = need.ToString();
		}
		else
		{
			countText.text = have + "/" + need;
		}
		okImage.enabled = enough;
		buyItemButton.transform.parent.gameObject.SetActive(!enough);
		// Listeners are cleared on every check, so repeated calls never stack more than one
		// BuyItem handler.
		buyItemButton.onClick.RemoveAllListeners();
		if (!enough)
		{
			buyItemButton.onClick.AddListener(BuyItem);
			// The price is for the item built from NotEnought's result for the required count, not
			// for the full requirement.
			gemPrice = Payment.GetHardPrice(new Item(myItem.Data, Player.Current.Items.NotEnought(myItem.id, (int)myItem.Count)));
			price.text = gemPrice.ToString();
		}
	}

	private void RefreshParent()
	{
		refreshParent.Execute();
		// Cleared after running, so the callback stored by Init runs at most once.
		refreshParent = null;
	}

	public void Init(Item item, Action refresh, StatisticTag pStatisticTag, GameObject pObject)
	{
		myObject = pObject;
		myTag = pStatisticTag;
		refreshParent = refresh;
		myItem = item;
		Init(item.id);
		forCurrency.SetActive(item.id == ItemDatabase.instance.basicCurrencyId);
		forItems.SetActive(!forCurrency.activeSelf);
		CheckEnough();
	}
}
