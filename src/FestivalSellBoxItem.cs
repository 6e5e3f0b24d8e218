/*
 * A clickable slot for one item in a festival trader's sell box. ShowItem fills it with the item's
 * buy price from Owner.Trader, its icon and its count, or switches to the empty state if the item
 * is already bought. Clicking a filled slot asks Owner.Trader to buy the item and, if that
 * succeeds, empties the slot. Owner must be set before ShowItem or a click.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FestivalSellBoxItem : GUIItem, IPointerClickHandler
{
    [SerializeField]
    Text priceText;

    [SerializeField]
    Text itemCountText;

    [SerializeField]
    Image itemIcon;

    [SerializeField]
    Image okIcon;

    /// <summary>
    /// Null while the slot is empty, which makes clicks do nothing.
    /// </summary>
    EntityTrader.ItemFlagged _myItem;

    public UINewFestivalInterface Owner;

    public void ShowEmpty(Sprite itemSprite)
    {
        // Hides the price text's parent so its whole price display disappears, not only the text.
        priceText.transform.parent.gameObject.SetActive(false);
        itemIcon.sprite = itemSprite;
        itemIcon.material = Materials.Get(MaterialType.Grayscale);
        okIcon.enabled = true;
        itemCountText.enabled = false;
        _myItem = null;
    }

    public void ShowItem(EntityTrader.ItemFlagged item)
    {
        if (item.IsBought)
        {
            ShowEmpty(item.Data.icon);
            return;
        }
        priceText.transform.parent.gameObject.SetActive(true);
        priceText.text = Owner.Trader.GetBuyPrice(item).Count.ToString();
        itemIcon.material = null;
        itemIcon.sprite = item.Data.icon;
        okIcon.enabled = false;
        _myItem = item;
        itemCountText.enabled = true;
        itemCountText.text = "x" + item.Count;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_myItem == null)
        {
            return;
        }
        else
        {
            if (_myItem != null)
            {
                // The slot is emptied only when Buy reports success, so a failed purchase leaves
                // the item shown and clickable.
                if (Owner.Trader.Buy(_myItem))
                {
                    ShowEmpty(_myItem.Data.icon);
                }
            }
        }
    }
}
