using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     Items lying on the map: a tap picks them up and the player gets them.
    /// </summary>
    public class ItemObject : MonoBehaviour, IClickable
    {
        private Item item;

        /// <summary>Lays the items on the map at the position</summary>
        public static ItemObject Create(Item _item, Vector3 _position)
        {
            // The collider gives the lying items something to tap.
            var _object = new GameObject("Item_" + _item.name, typeof(BoxCollider)).AddComponent<ItemObject>();
            _object.item = new Item(_item);
            _object.gameObject.AddComponent<SpriteRenderer>().sprite = _item.Data.icon;
            // Parented without keeping the world position, and placed at the position afterwards.
            _object.transform.SetParent(Map.instance.transform, false);
            _object.transform.position = _position;
            return _object;
        }

        public void OnTap()
        {
            // Removed only when added: with a full storage the items stay lying for a later tap.
            if (Player.Current.Items.AddItem(item.id, (int)item.Count, gameObject, StatisticTag.DEFAULT))
            {
                Destroy(gameObject);
            }
        }
    }
}
