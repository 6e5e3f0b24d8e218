// Stand-in for Unity's player loop (not Unity's code). The one stand-in-only API: the host and the tests call Frame/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool endOfFrame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame: Start (not for what is to be destroyed), Update, coroutines, Invoke, LateUpdate, end of frame, deferred Destroy.</summary>
        public static void Frame(float deltaTime)
        {
            // The frame's length is the deltaTime the caller passes, not a measured real clock as
            // in Unity's player.
            Time.Advance(deltaTime);
            // Unlike Unity's player loop, a frame here has no FixedUpdate, physics, OnGUI or
            // rendering steps; only Start, Update, coroutines, Invoke and LateUpdate run.
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled && !pendingDestroy.Any(d => d.Value <= Time.time && (d.Key == b || d.Key == b.gameObject)))
                {
                    b.started = true;
                    var r = SendMessage(b, "Start") as IEnumerator;
                    if (r != null)
                        StartCoroutine(b, r, null);
                }
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    SendMessage(b, "Update");
            ResumeCoroutines(false);
            foreach (var inv in invokes.ToArray())
                if (inv.at <= Time.time && invokes.Contains(inv))
                {
                    if (inv.repeat < 0f)
                        invokes.Remove(inv);
                    else
                        inv.at += Mathf.Max(inv.repeat, 0.0001f);
                    if (!inv.owner.destroyed)
                        SendMessage(inv.owner, inv.method);
                }
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    SendMessage(b, "LateUpdate");
            endOfFrame = true;
            ResumeCoroutines(true);
            endOfFrame = false;
            foreach (var d in pendingDestroy.ToArray())
                if (d.Value <= Time.time)
                {
                    pendingDestroy.Remove(d);
                    if (d.Key)
                        d.Key.DestroyNow();
                }
        }

        /// <summary>Runs frames of the given length until the given game time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.00001f && !QuitRequested)
                Frame(deltaTime);
        }

        /// <summary>Ends the player: OnApplicationQuit goes to every behaviour, as Unity sends it before it quits; then every
        /// object is disabled and destroyed (OnDisable, OnDestroy) and the PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed)
                    SendMessage(b, "OnApplicationQuit");
            foreach (var go in roots.ToArray())
                if (go.activeInHierarchy)
                    HierarchyActivation(go, false);
            foreach (var go in roots.ToArray())
                go.DestroyNow();
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Destroys every object of the scene and clears the loop, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray())
                go.DestroyNow();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            QuitRequested = false;
            Time.Reset();
        }

        public static IEnumerable<GameObject> RootObjects()
        {
            return roots.ToArray();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var go in Walk(r))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                foreach (var g in Walk(c.gameObject))
                    yield return g;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        // Awake (once) and OnEnable of one component whose GameObject is active in the scene.
        internal static void Activate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                SendMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enabledCalled = true;
                SendMessage(mb, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null)
                return;
            StopCoroutines(mb, r => true);
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                SendMessage(mb, "OnDisable");
            }
        }

        internal static void HierarchyActivation(GameObject go, bool active)
        {
            var all = Walk(go).Where(g => g == go || g.activeSelf).ToList();
            if (active)
            {
                foreach (var g in all)
                    if (g.activeInHierarchy)
                        foreach (var c in g.components.ToArray())
                            Activate(c);
            }
            else
            {
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        Deactivate(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Activate(mb);
            else if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                SendMessage(mb, "OnDisable");
            }
        }

        internal static void Destroyed(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null)
                return;
            if (mb.gameObject.InScene)
                Deactivate(mb);
            StopCoroutines(mb, r => true);
            CancelInvoke(mb, null);
            if (mb.awoken)
                SendMessage(mb, "OnDestroy");
            behaviours.Remove(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
                return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }

        // Calls a message method (any visibility, inherited) if the type has one; exceptions are logged as Unity does.
        internal static object SendMessage(object target, string name, object value = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == owner && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
        }

        static void ResumeCoroutines(bool atEndOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c))
                    continue;
                if (c.Ready(atEndOfFrame))
                    Step(c);
            }
        }

        // Runs a coroutine until its next wait; nested enumerators run at once, as in Unity.
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.done)
                    return;
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.Wait(y, endOfFrame);
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && i.method == method);
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }
    }
}
