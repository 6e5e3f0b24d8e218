using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A scrolled list of rows made from one prefab under this object, one row for each item; rows are reused.
    /// </summary>
    public class PooledScrollPanel : MonoBehaviour
    {
        [SerializeField]
        private MonoBehaviour prefab;

        private readonly List<MonoBehaviour> rows = new List<MonoBehaviour>();

        /// <summary>Shows a row for each item (each row's Init runs), the others hidden</summary>
        public void Set<T>(IList<T> _items, bool _toTop)
        {
            // Runs to the larger count: rows are made as needed, and surplus rows are hidden,
            // never destroyed.
            for (int _i = 0; _i < Mathf.Max(_items.Count, rows.Count); _i++)
            {
                if (_i == rows.Count)
                {
                    rows.Add(Instantiate(prefab, transform));
                }
                rows[_i].gameObject.SetActive(_i < _items.Count);
                if (_i < _items.Count)
                {
                    // SendMessage calls a method named Init on the row's object; a row with none
                    // logs an error.
                    rows[_i].SendMessage("Init", _items[_i]);
                }
            }
        }
    }
}
