using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine.EventSystems;

/// <summary>
///     A cell of the storage: icon and count of an item or of a stored building; a click offers it for sale (UISaleItem).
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
        if (item != null)
        {
            WindowBase.Open<UISaleItem>().Init(item);
        }
        else if (entity != null)
        {
            WindowBase.Open<UISaleItem>().Init(entity);
        }
    }
}
