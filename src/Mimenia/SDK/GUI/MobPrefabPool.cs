using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A preview of NPC models in the UI: shows under itself the model made for an item.
    /// </summary>
    public class MobPrefabPool : MonoBehaviour
    {
        [Serializable]
        public class MobPrefab
        {
            public int itemId;
            public GameObject prefab;
        }

        [SerializeField]
        private List<MobPrefab> prefabs = new List<MobPrefab>();

        private GameObject shown;

        /// <summary>Shows the model of the item in place of the one shown; null when the item has none</summary>
        public GameObject handle(Item _item)
        {
            Deinit();
            var _entry = prefabs.Find(p => p.itemId == _item.id && p.prefab != null);
            shown = _entry != null ? Instantiate(_entry.prefab, transform) : null;
            return shown;
        }

        /// <summary>Shows the model of the entity's entry in place of the one shown</summary>
        public void Init(EntityBase _target)
        {
            Deinit();
            if (_target.EntityData.prefab != null)
            {
                shown = Instantiate(_target.EntityData.prefab, transform);
            }
        }

        public void Deinit()
        {
            if (shown != null)
            {
                Destroy(shown);
            }
            shown = null;
        }
    }
}
