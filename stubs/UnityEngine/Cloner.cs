// Stand-in for Unity's Instantiate (not Unity's code): clones a GameObject hierarchy with its components and their
// serialized field values, re-pointing references that lie inside the clone; Awake/OnEnable run once the clone is built.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>();
            var comp = original as Component;
            var srcGo = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (srcGo == null)
            {
                var copy = (Object)Serialization.NewInstance(original.GetType());
                Serialization.CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs)
                Serialization.CopyFields(p.Key, p.Value, map, 0);
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays || position.HasValue);
                root.isAsset = false;
            }
            else
            {
                root.isAsset = false;
                EngineLoop.AddRoot(root);
                if (root.activeInHierarchy)
                    EngineLoop.HierarchyActivation(root, true);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, true);
            var rect = src.transform as RectTransform;
            if (rect != null)
                go.ReplaceTransform(new RectTransform { sizeDelta = rect.sizeDelta, pivot = rect.pivot });
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, t));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Serialization.NewInstance(c.GetType());
                go.Attach(copy);
                var b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.transform.children)
            {
                var part = CloneTree(child.gameObject, map, pairs);
                part.transform.SetParent(t, false);
                part.isAsset = false; // a part of a clone is a scene object once it leaves the clone too
            }
            return go;
        }
    }
}
