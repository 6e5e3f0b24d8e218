using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A pool of elements made from one prefab under this object (a layout group); elements are reused.
    /// </summary>
    public class GroupLayoutPool : MonoBehaviour
    {
        [SerializeField]
        private Component prefab;

        private readonly List<Component> entries = new List<Component>();

        private void Awake()
        {
            prefab.gameObject.SetActive(false);
        }

        /// <summary>The element at the index, shown; made when there are fewer</summary>
        public Component getElement(int _index, bool _flag = false, bool _flag2 = false)
        {
            while (entries.Count <= _index)
            {
                var _element = Instantiate(prefab, transform);
                _element.name = prefab.name + entries.Count;
                entries.Add(_element);
            }
            entries[_index].gameObject.SetActive(true);
            return entries[_index];
        }

        /// <summary>Hides every element</summary>
        public void Clear()
        {
            foreach (var _element in entries)
            {
                _element.gameObject.SetActive(false);
            }
        }
    }
}
