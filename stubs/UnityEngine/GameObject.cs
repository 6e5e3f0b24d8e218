// Stand-in for Unity's GameObject (not Unity's code): components, activation down the hierarchy, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;
        Transform cachedTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (var t in types)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            cachedTransform = new Transform();
            Attach(cachedTransform);
            if (!asset)
                EngineLoop.AddRoot(this);
        }

        public Transform transform
        {
            get { return cachedTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                    return false;
                var p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal bool InScene
        {
            get
            {
                var root = transform.root.gameObject;
                return !root.isAsset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
                return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now && InScene)
                EngineLoop.HierarchyActivation(this, now);
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (!(transform is RectTransform) && type == typeof(RectTransform))
                {
                    var old = transform;
                    ReplaceTransform(new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale });
                    transform.TakePlace(old);
                }
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            if (InScene && activeInHierarchy)
                EngineLoop.Activate(c);
            return c;
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        internal void ReplaceTransform(Transform t)
        {
            components[components.IndexOf(cachedTransform)] = t;
            t.attachedTo = this;
            cachedTransform = t;
        }

        internal void Attach(Component c)
        {
            c.attachedTo = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return Collect(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Collect(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Collect(type, includeInactive).ToArray();
        }

        IEnumerable<Component> Collect(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    yield return c;
            foreach (var child in transform.children.ToArray())
                foreach (var c in child.gameObject.Collect(type, includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public static GameObject Find(string path)
        {
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (path.StartsWith("/") ? go.transform.parent == null && go.transform.GetPath() == path.Substring(1)
                    : go.transform.GetPath().EndsWith(path) && (go.transform.GetPath() == path || go.transform.GetPath().EndsWith("/" + path)))
                    return go;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                EngineLoop.SendMessage(c, methodName, value);
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (InScene && activeInHierarchy)
                EngineLoop.HierarchyActivation(this, false);
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (var c in components.ToArray())
            {
                EngineLoop.Destroyed(c);
                c.destroyed = true;
            }
            var p = transform.parent;
            if (p != null)
                p.children.Remove(transform);
            EngineLoop.RemoveRoot(this);
            base.DestroyNow();
        }
    }
}
