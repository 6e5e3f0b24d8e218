/*
 * Taming window built on the need-item window. Init shows the pet's sprite and localized name,
 * copies the required items, fills the list and sets the ok button state. The ok button closes the
 * window and pays the items under the Tame tag with the given callbacks. The close button closes
 * it and reports a decline. Listeners are replaced on every Init, so repeated calls do not stack.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UITamePets : UINeedQuestItem
{
    [SerializeField]
    private Image petImage;
    [SerializeField]
    private Text petName;

    public void Init(Sprite _petAvatar, string _petName, List<Item> _items, Payment.EventHandler onPayAccepted, Payment.EventHandler onPayDeclined = null)
    {
        petImage.sprite = _petAvatar;
        petName.text = Language.Get(_petName);

        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() =>
            {
              Close();  
              Payment.Pay(items, StatisticTag.Tame, onPayAccepted, onPayDeclined, this.gameObject);

            });

        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(() =>
        {
            Close();
            if (onPayDeclined != null)
                onPayDeclined();
        });

        // The copy keeps later changes to the caller's list from altering what is paid.
        items = new List<Item>();
        items.AddRange(_items);
        RefreshItems();
        CheckButtonActive(items);
    }

    private void RefreshItems()
    {
        var count = 0;
        itemsList.Clear();
        foreach (var item in items)
        {
            var p = itemsList.getElement(count++, true) as BuyItemPrefab;
            // Each row receives RefreshItems itself as its callback, along with the window's tag
            // and object.
            p.Init(item, RefreshItems, myTag, myObj);
        }
    }

    public override void OkButtonClick()
    {
        // This path pays the same items and tag but with no callbacks.
        Payment.Pay(items, StatisticTag.Tame, null, null, gameObject);
    }
}
