using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The hint of an item: its icon, name and how many the player has; a tap closes it.
    /// </summary>
    public class UIItemHInt : WindowBase, IPointerClickHandler
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Text countText;

        public void Init(Item _item)
        {
            if (_item == null)
            {
                return;
            }
            icon.sprite = _item.Data.icon;
            titleText.text = _item.name.CapitalLocalize();
            countText.text = Player.Current.Items.ItemCount(_item.id).ToString();
            Open();
        }

        public void OnPointerClick(PointerEventData _eventData)
        {
            Close();
        }
    }
}
