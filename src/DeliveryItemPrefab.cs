/*
 * Item cell for a delivery list: Init stores the item and shows the mark once the player holds at
 * least the needed count, and clicking the image opens a hint window for the stored item.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.Data;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;

public class DeliveryItemPrefab : ItemPrefab
{
    public GameObject Mark;
    [SerializeField] 
    protected Button ImageButton;
    private Item Item;

    private void Awake()
    {
        // With no button, no click handler is added, so the cell still displays but opens no hint.
        if (ImageButton == null)
        {
            Debug.LogWarning("нет кнопки "+gameObject.name);
            return;
        }

        ImageButton.onClick.AddListener((() =>
        {
            GUIManager.Instance.GetWindow<UIItemHInt>().Init(Item);
        }));
    }
    
    public override void Init(Item component)
    {
        Item = component;
        int need = (int) component.Count;
        int have = Player.Current.Items.ItemCount(component.id);
        // Example: need 3 with 5 owned shows the mark; 2 owned hides it.
        Mark.SetActive(have >= need);
        base.Init(component);
    }
}
