/*
 * A clickable slot in a festival trade interface that shows one of three states: empty, a loaded
 * goods item with its sell price and count, or coins with a computed price. Owner must be assigned
 * before ShowItem, DoUnload or a coin click, since those use its Trader or AddItem. Clicking an
 * empty slot opens storage for this slot's index, clicking coins collects them through the trader
 * and empties the slot, and clicking goods opens the load-goods window for the held item. _myItem
 * holds the slot's state and is cleared by ShowEmpty.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FestivalBoxItem : GUIItem , IPointerClickHandler
{
    [SerializeField]
    Text priceText;

    [SerializeField]
    Text emptyText;

    [SerializeField]
    Text itemCountText;

    [SerializeField]
    Image itemIcon;

    [SerializeField]
    Button unloadButton;

    [SerializeField]
    Item _myItem;

    public UINewFestivalInterface Owner;

    private void Awake()
    {
        unloadButton.onClick.AddListener(DoUnload);
    }

    void DoUnload()
    {
        // The held item goes back to the owner before ShowEmpty clears _myItem; in the other order
        // the owner would receive null.
        Owner.AddItem(_myItem, index);
        ShowEmpty();
    }

    public void ShowEmpty()
    {
        // The price label's parent is toggled, so the whole price group hides, not only the text.
        priceText.transform.parent.gameObject.SetActive(false);
        emptyText.enabled = true;
        itemIcon.enabled = false;
        unloadButton.gameObject.SetActive(false);
        itemCountText.enabled = false;
        _myItem = null;
    }

    public void ShowItem(Item item)
    {
        priceText.transform.parent.gameObject.SetActive(true);
        priceText.text = Owner.Trader.GetSellPrice(item).Count.ToString();
        emptyText.enabled = false;
        itemIcon.enabled = true;
        itemIcon.sprite = item.Data.icon;
        itemCountText.enabled = true;
        itemCountText.text = "x" + item.Count;
        unloadButton.gameObject.SetActive(true);
        _myItem = item;
    }

    public void ShowCoin(Item item)
    {
        priceText.transform.parent.gameObject.SetActive(true);

        // Example: BasicPrice 10 and Count 3 give RoundToInt(27) = 27, and Max(1, 27, 3) stays 27;
        // for very cheap items the shown price never falls below the count or 1.
        priceText.text = Mathf.Max(1, Mathf.RoundToInt(item.Data.BasicPrice * 0.9f * (int)item.Count), (int)item.Count).ToString();
        emptyText.enabled = false;
        itemIcon.enabled = true;
        itemIcon.sprite = item.Data.icon;
        itemCountText.enabled = false;
        unloadButton.gameObject.SetActive(false);
        _myItem = item;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_myItem == null)
        {
            UINewStorage.Show(index);
        }
        else
        {
            // Coins are recognised by matching the player's coin item id, not by which Show method
            // filled the slot.
            if (_myItem.id == Player.Current.Items.Coins.id)
            {
                Owner.Trader.GetReward(_myItem);
                ShowEmpty();
            }
            else
            {
                UILoadGoods.Show(_myItem, index, true);
            }
        }
    }
}
