/*
 * Static helpers for bulk GameObject work: setting the active state of a list and destroying
 * objects that carry a component.
 */
using System.Collections.Generic;
using Mimenia.SDK.Data;
using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary> Helper utilities </summary>
    public static class Helper
    {
        /// <summary> Fast change all visibility </summary>
        public static void SetActiveGameObjects(IList<GameObject> objects, bool active)
        {
            foreach (var item in objects)
            {
                // Skips objects already in the wanted state.
                if (item.activeSelf != active)
                {
                    item.SetActive(active);
                }
            }
        }

        /// <summary> Easy destroy childs objects </summary>
        public static void DestroyChildsOfGameObject<T>(GameObject go) where T : MonoBehaviour
        {
            // Passing true includes inactive children; the search also covers go itself, so go is
            // destroyed if it has T.
            T[] childs = go.GetComponentsInChildren<T>(true);
            for (int i = 0; i < childs.Length; i++)
            {
                Object.Destroy(childs[i].gameObject);
            }
        }
    }
}
