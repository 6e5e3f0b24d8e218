/*
 * A window for selling either an item stack or stored entities for coins, with up and down buttons
 * that change the quantity. Each Init overload picks the mode by setting one of selectedItem and
 * selectedEntity and clearing the other. Up, Down and SaleItem then branch on which one is set.
 * Button listeners are added in OnOpen and removed in OnClose, which also reopens the storage
 * window. Selling removes the chosen quantity, credits coins at the shown price, and closes the
 * window.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UISaleItem : WindowBase
{
    [SerializeField] private Button saleButton;
    [SerializeField] private Image itemImage;
    [SerializeField] private Text itemForLoadText;
    [SerializeField] private Text priceText;
    [SerializeField] private Button upButton;
    [SerializeField] private Button downButton;
    [SerializeField] private Button closeButton;

    /// <summary>
    /// Points to the most recently awakened window.
    /// </summary>
    public static UISaleItem Instance;

    Item    selectedItem;
    EntityData selectedEntity;
    int     entityCount;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    public override void OnOpen()
    {
        saleButton.onClick.AddListener(SaleItem);
        upButton.onClick.AddListener(Up);
        downButton.onClick.AddListener(Down);
        closeButton.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void OnClose()
    {
        saleButton.onClick.RemoveAllListeners();
        upButton.onClick.RemoveAllListeners();
        downButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        GUIManager.Instance.GetWindow<UINewStorage>().Open();
    }

    public void Init(Item item)
    {
        itemImage.sprite = item.Data.icon;

        double count = Player.Current.Items.ItemCount(item.id);
        // The starting quantity is half the owned count, rounded down, except that owning exactly
        // one starts at 1. Example: 7 owned gives 3.
        double result = count == 1 ? 1 : Math.Truncate(count / 2);
        itemForLoadText.text = string.Format("{0}/{1}", result, count);
        priceText.text = (result * item.Data.BasicPrice).ToString();

        selectedEntity = null;
        selectedItem = item;
        // The chosen quantity is kept in the passed Item's own Count, so that object is changed
        // and later handed to RemoveItem.
        selectedItem.Count = (int) result;
    }

    public void Init(EntityData entity)
    {
        selectedEntity = entity;
        selectedItem = null;

        itemImage.sprite = entity.icon;

        double count = Player.Current.Entities.GetEntitiesInStorage(entity.id).Count;
        double result = 1;
        itemForLoadText.text = string.Format("{0}/{1}", result, count);
        priceText.text = GetEntityPriceCoin().ToString(); ;

        selectedItem = null;
        selectedEntity = entity;
        // Entity mode tracks its quantity separately and starts at one.
        entityCount = 1;
    }

    void Up()
    {
        if (selectedItem != null)
        {
            // The upper bound is the owned count, read again on every press.
            if (selectedItem.Count < Player.Current.Items.ItemCount(selectedItem.id))
            {
                selectedItem.Count++;
                itemForLoadText.text = string.Format("{0}/{1}", selectedItem.Count,
                    Player.Current.Items.ItemCount(selectedItem.id));
                priceText.text = (selectedItem.Count * selectedItem.Data.BasicPrice).ToString();
            }
        }
        else if (selectedEntity != null)
        {
            int count = Player.Current.Entities.GetEntitiesInStorage(selectedEntity.id).Count;
            if (entityCount < count)
            {
                entityCount++;
                itemForLoadText.text = string.Format("{0}/{1}", entityCount, count);
                priceText.text = (entityCount * GetEntityPriceCoin()).ToString();
            }
        }
    }

    void Down()
    {
        if (selectedItem != null)
        {
            // The quantity cannot go below one.
            if (selectedItem.Count > 1)
            {
                selectedItem.Count--;
                itemForLoadText.text = string.Format("{0}/{1}", selectedItem.Count,
                    Player.Current.Items.ItemCount(selectedItem.id));
                priceText.text = (selectedItem.Count * selectedItem.Data.BasicPrice).ToString();
            }
        }
        else if (selectedEntity != null)
        {
            int count = Player.Current.Entities.GetEntitiesInStorage(selectedEntity.id).Count;
            if (entityCount > 1)
            {
                entityCount--;
                itemForLoadText.text = string.Format("{0}/{1}", entityCount, count);
                priceText.text = (entityCount * GetEntityPriceCoin()).ToString();
            }
        }
    }

    /// <summary>
    /// Coin value of one entity: half its sell price. If the price is paid in coins, the price
    /// count is used directly; otherwise the count is multiplied by that item's BasicPrice.
    /// Math.Round rounds halves to even, so a coin price of 5 gives 2, while 5 of an item with
    /// BasicPrice 3 gives 8.
    /// </summary>
    int GetEntityPriceCoin()
    {
        if (selectedEntity == null) return 0;

        Item price = selectedEntity.SellPrice(Player.Active);
        if (price.id == Player.Current.Items.Coins.id)
            return (int)Math.Round(((int)price.Count * 0.5));
        return (int)Math.Round(((int)price.Count* price.Data.BasicPrice * 0.5));
    }

    void SaleItem()
    {
        if (selectedItem != null)
        {
            Player.Current.Items.RemoveItem(selectedItem, gameObject, StatisticTag.RemovedFromStorage);
            // The coins credited are quantity × BasicPrice, the same figure shown in priceText.
            Player.Current.Items.AddItem(Player.Current.Items.Coins.id, (int) (selectedItem.Count) *selectedItem.Data.BasicPrice, gameObject, StatisticTag.RemovedFromStorage, ProcessMethod.Increase);
        }
        else if (selectedEntity != null)
        {
            // One entity is removed per pass, entityCount times in all.
            for (int i = 0; i < entityCount; i++)
            {
                Player.Current.Entities.RemoveEntityFromStorage(selectedEntity);
            }
            Player.Current.Items.AddItem(Player.Current.Items.Coins.id, entityCount * GetEntityPriceCoin(), gameObject, StatisticTag.RemovedFromStorage, ProcessMethod.Increase);
        }
        Close();
    }
}
