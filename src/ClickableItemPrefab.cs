using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     An item cell that opens the item's hint when tapped, if showHint is on and it shows an item.
/// </summary>
public class ClickableItemPrefab : ItemPrefab, IPointerClickHandler
{
    [SerializeField]
    protected bool showHint;

    protected bool isItem = true;

    public void OnPointerClick(PointerEventData _eventData)
    {
        if (showHint && isItem)
        {
            GUIManager.Instance.GetWindow<UIItemHInt>().Init(new Item(myId, Player.Current.Items.ItemCount(myId)));
        }
    }
}
