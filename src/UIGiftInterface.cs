/*
 * Window listing gift items: Show gets the shared window and Set opens it, fills one list element
 * per gift with its id and count text, then calls Clear with the gift count.
 */
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

public class UIGiftInterface : WindowBase
{
    [SerializeField] private Animator giftAnim;
    [SerializeField] private GUIList items;
    protected IList<Item> gifts;

	private void Set(IList<Item> gifts)
    {
        Open();
        this.gifts = gifts;
        for (int i = 0; i < gifts.Count; i++)
            ((ItemPrefab)items.getElement(i)).Init(gifts[i].id, gifts[i].Count.ToString());
        items.Clear(gifts.Count);
    }
    public static void Show(IList<Item> gifts)
    {
        GUIManager.Instance.GetWindow<UIGiftInterface>().Set(gifts);
    }

}
