/*
 * A serializable recipe made of the produced item, its component items, a production level and a
 * time. When UseDefault is set, Refresh copies the recipe stored on the produced item's data over
 * this one. Refresh runs before every Unity serialization. The CopyFrom overloads go from Item to
 * its ItemData to that data's Recipe.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK
{
    [Serializable]
    public class ItemCraftData : ISerializationCallbackReceiver
    {
        public Item Item = new Item(0, 1);
        public List<Item> Components = new List<Item>();
        public int Level = 1;  // Уровень производства (пока только для производственных построек)
        public int Time;

        [SerializeField] private bool useDefault = false;

        public bool UseDefault
        {
            get { return useDefault; }
            // Switching UseDefault off copies the default recipe once, so the custom recipe starts
            // from the default values.
            set
            {
                if (useDefault && !value)
                {
                    CopyFrom(Item);
                }

                useDefault = value;
            }
        }

        public ItemCraftData()
        {

        }

        public ItemCraftData(ItemCraftData _data)
        {
            CopyFrom(_data);
        }

        public ItemCraftData(ItemData _item)
        {
            CopyFrom(_item);
        }

        public void CopyFrom(Item _data)
        {
            if (_data != null)
            {
                CopyFrom(_data.Data);
            }
        }

        public void CopyFrom(ItemData _data)
        {
            // Item data without a recipe leaves this recipe unchanged.
            if (_data != null && _data.Recipe != null)
            {
                CopyFrom(_data.Recipe);
            }
        }

        public void CopyFrom(ItemCraftData _data)
        {
            // Without this guard, a self-copy would put an empty list in Components and then
            // iterate that empty list, dropping every component.
            if (_data == this)
            {
                return;
            }

            Item                = new Item(_data.Item);
            Time                = _data.Time;
            Level               = _data.Level;
            Components          = new List<Item>(_data.Components.Count);

            foreach (Item component in _data.Components)
            {
                Components.Add(new Item(component));
            }
        }

        public void Refresh()
        {
            if (UseDefault)
            {
                // If the item's stored recipe is this very object, the self-copy guard makes this
                // a no-op.
                CopyFrom(Item);
            }
        }

        public void OnBeforeSerialize()
        {
            Refresh();
        }

        public void OnAfterDeserialize()
        {

        }

    }
}
