/*
 * Shows a bank window whose tabs each list the bundles of one page. The static ShowPage records a
 * statistic tag, opens the window through GUIManager and selects a page by item id. showPage sets
 * the static curPage before loading items, because the fill coroutine reads that page's icon and
 * prefabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UIBank : WindowBase
{
	[SerializeField] private Button closeButton;

	[SerializeField] private GUIList items;

	[SerializeField] private Text titleText;

	[SerializeField] private BankPage[] pages;

	private static BankPage curPage;

	[SerializeField] private GameObject[] badges;

	public static StatisticTag statisticTag;

	void Start ()
	{
		closeButton.onClick.AddListener(() => Close());
	}

	private void LoadItems(string page)
	{
		var list = BankBundles.list.FindAll(vg => vg.page.Equals(page));
		items.Clear();
		// Cancels any fill still running, so two coroutines never write the same list elements.
		StopAllCoroutines();
		StartCoroutine(LoadItemCoroutine(list));
	}

	IEnumerator LoadItemCoroutine(List<VirtualGood> bundles)
	{
		for (int i = 0; i < bundles.Count; i++)
		{
			BankItem bi = (BankItem) items.getElement(i);
			// The prefab is picked by the bundle's position and the badge by showBanner, so the
			// page needs at least as many prefabs as bundles.
			bi.Init(i, bundles[i], curPage.icon, curPage.prefabs[i], badges[(int) bundles[i].showBanner], bundles[i].price, bundles[i].amount);
			// Spreads AnimationTime evenly over the bundles; with four bundles, each waits a
			// quarter of it.
			yield return new WaitForSeconds(AnimationTime / bundles.Count);
		}
		StopAllCoroutines();
	}

	public static void ShowPage(int pItemID, StatisticTag pStatisticTag = StatisticTag.NONE)
	{
		statisticTag = pStatisticTag;
		var window = GUIManager.Instance.GetWindow<UIBank>();

		window.Open();

		window.showPage(pItemID);
	}

	public void showPage(int pItemID)
	{
		// If no page matches, nothing loads and curPage keeps its old value.
		for (int i = pages.Length - 1; i >= 0; i--)
		{
			BankPage bp = pages[i];
			bp.button.Init(bp.icon, bp.pageName, bp.itemId == pItemID, bp.itemId, showPage);
			if (bp.itemId == pItemID)
			{
				curPage = bp;

				LoadItems(bp.pageName);
				titleText.text = Language.Get(bp.titleLocaleKey);
			}
		}
	}
}
