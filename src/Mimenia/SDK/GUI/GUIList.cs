using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A list of cells made from one prefab under this object; cells are reused.
    /// </summary>
    public class GUIList : MonoBehaviour, IEnumerable
    {
        [SerializeField]
        private GUIItem prefab;

        public List<GUIItem> entries = new List<GUIItem>();

        public List<GUIItem> items
        {
            get { return entries; }
        }

        private void Awake()
        {
            if (prefab != null && prefab.transform.parent == transform)
            {
                prefab.gameObject.SetActive(false);
            }
        }

        /// <summary>The cell at the index, shown; made when there are fewer</summary>
        public GUIItem getElement(int _index, bool _flag = false)
        {
            while (entries.Count <= _index)
            {
                var _item = Instantiate(prefab, transform);
                _item.name = prefab.name + entries.Count;
                _item.index = entries.Count;
                entries.Add(_item);
            }
            entries[_index].gameObject.SetActive(true);
            return entries[_index];
        }

        /// <summary>The first hidden cell, shown; made when all are shown</summary>
        public T GetItem<T>() where T : GUIItem
        {
            int _index = entries.FindIndex(e => !e.gameObject.activeSelf);
            return (T)getElement(_index < 0 ? entries.Count : _index);
        }

        /// <summary>A cell for each item, the others hidden</summary>
        public void setList(IList<Item> _items)
        {
            for (int _i = 0; _i < _items.Count; _i++)
            {
                ((ItemPrefab)getElement(_i)).Init(_items[_i]);
            }
            Clear(_items.Count);
        }

        /// <summary>Hides the cells from the index on</summary>
        public void Clear(int _keepFrom = 0)
        {
            for (int _i = _keepFrom; _i < entries.Count; _i++)
            {
                entries[_i].gameObject.SetActive(false);
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var _item in entries)
            {
                if (_item.gameObject.activeSelf)
                {
                    yield return _item;
                }
            }
        }
    }
}
