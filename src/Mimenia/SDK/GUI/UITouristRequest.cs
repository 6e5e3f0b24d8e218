using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A line of the tourist's window: a request (the item's icon, how many of it the player has of how many it asks for),
    ///     or, with no request, how many of the tourist's requests are met.
    /// </summary>
    public class UITouristRequest : GUIItem
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text countText;

        public void Init(EntityTourist _tourist, EntityTourist.Request _request)
        {
            icon.enabled = true;
            icon.sprite = _request.Item.Data.icon;
            countText.text = _tourist.Player.Items.ItemCount(_request.Item.id) + "/" + _request.Item.Count;
        }

        public void Init(EntityTourist _tourist)
        {
            icon.enabled = false;
            countText.text = _tourist.Requests.FindAll(r => r.IsComplete).Count + "/" + _tourist.Requests.Count;
        }
    }
}
