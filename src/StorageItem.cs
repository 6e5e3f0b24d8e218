using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine.EventSystems;

/// <summary>
///     A cell of the storage: icon and count of an item or of a stored building; a click offers it for sale (UISaleItem), or
///     loads it into the festival's sell box that opened the storage (UILoadGoods).
/// </summary>
public class StorageItem : ItemPrefab, IPointerClickHandler
{
    private Item item;
    private EntityData entity;

    public override void Init(Item _item)
    {
        item = _item;
        entity = null;
        Init(_item.id, _item.Count.ToString());
    }

    public void Init(EntityData _entity)
    {
        item = null;
        entity = _entity;
        image.sprite = _entity.icon;
        countText.text = Player.Current.Entities.GetEntitiesInStorage(_entity.id).Count.ToString();
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        if (item != null && UINewStorage._numberBox != -1)
        {
            UILoadGoods.Show(item, UINewStorage._numberBox, false);
        }
        else if (item != null)
        {
            WindowBase.Open<UISaleItem>().Init(item);
        }
        else if (entity != null)
        {
            WindowBase.Open<UISaleItem>().Init(entity);
        }
    }
}
