// Stand-in for Unity's serializer (not Unity's code): which fields are serialized, Instantiate's deep copy, and the
// JSON data files and blank placeholders that Resources.Load gives. In a data file, a nested object of a component may also
// say "$type" (a concrete type; for a GameObject field, the object gets that component), "$parent" (the name of a child to
// put it under), "$active", "$components" (more components on the same object) and "$children" (objects under it, each
// given as a component with its "$type"); a field that refers to a component of the file's root object says
// {"$ref": "<its type>"}, and one that refers to an object of another data file, loaded before, says
// {"$asset": "<its path>/<the object's name>"}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly standIn = typeof(Object).Assembly;
        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (t.Assembly == standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsAbstract
                && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == standIn) && !t.IsArray;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // ---- Instantiate ----

        internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            var receiver = from as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnBeforeSerialize();
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            receiver = to as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnAfterDeserialize();
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field of a serializable class stays null in the copy, while Unity's
            // serializer gives such a field a new default instance.
            if (v == null)
                return null;
            var type = v.GetType();
            object mapped;
            if (v is Object)
                return map.TryGetValue(v, out mapped) ? mapped : v;
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType)
                return v;
            if (depth > 10)
                return null;
            if (type.IsArray)
            {
                var src = (Array)v;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    arr.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return arr;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v)
                    list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            // Unity does not serialize dictionaries, so a clone keeps what its own initializer
            // gives; this stub instead hands the clone a shallow copy of the source dictionary.
            if (v is IDictionary)
                return Activator.CreateInstance(type, v);
            if (IsSerializableClass(type))
            {
                var copy = NewInstance(type);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // A class that cannot be serialized comes out null in the copy, while in Unity the
            // clone keeps its field initializer's value.
            return null;
        }

        // ---- data files and placeholders ----

        internal static GameObject NewAssetObject(string name)
        {
            var go = new GameObject(name, true);
            go.ReplaceTransform(new RectTransform());
            return go;
        }

        static Transform NewChild(Transform owner, string name)
        {
            var child = NewAssetObject(name);
            child.transform.SetParent(owner, false);
            return child.transform;
        }

        static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name) ?? asm.GetTypes().FirstOrDefault(x => x.Name == name);
                if (t != null)
                    return t;
            }
            throw new ArgumentException("Unknown type in data file: " + name);
        }

        // A new asset object of the type: a prefab GameObject for components, else a blank asset; fields from data (may be null).
        internal static Object MakeAsset(Type type, string name, JsonElement? data, GameObject owner, int depth)
        {
            var asked = type;
            if (data.HasValue && data.Value.ValueKind == JsonValueKind.Object)
            {
                JsonElement t;
                if (data.Value.TryGetProperty("$type", out t))
                    type = FindType(t.GetString());
            }
            if (type.IsAbstract || type.IsInterface)
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = NewAssetObject(name);
                JsonElement extra;
                bool hasData = data.HasValue && data.Value.ValueKind == JsonValueKind.Object;
                if (owner != null)
                {
                    var parent = owner.transform;
                    if (hasData && data.Value.TryGetProperty("$parent", out extra))
                    {
                        parent = owner.transform.Find(extra.GetString()) ?? NewChild(owner.transform, extra.GetString());
                    }
                    go.transform.SetParent(parent, false);
                }
                if (hasData && data.Value.TryGetProperty("$active", out extra))
                    go.SetActiveSilently(extra.GetBoolean());
                if (type == typeof(GameObject))
                    return go;
                var c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                Fill(c, data, go, depth);
                if (hasData && data.Value.TryGetProperty("$components", out extra))
                    foreach (var e in extra.EnumerateArray())
                        Fill(go.AddComponent(FindType(e.GetProperty("$type").GetString())), e, go, depth);
                if (hasData && data.Value.TryGetProperty("$children", out extra))
                    foreach (var e in extra.EnumerateArray())
                        MakeAsset(typeof(GameObject), name, e, go, depth);
                return asked == typeof(GameObject) ? go : c;
            }
            var asset = (Object)NewInstance(type);
            asset.name = name;
            Fill(asset, data, owner, depth);
            return asset;
        }

        // Blank objects for the concrete UnityEngine.Object fields, then the values of the data file.
        internal static void Fill(object target, JsonElement? data, GameObject owner, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                JsonElement value = default(JsonElement);
                bool has = data.HasValue && data.Value.ValueKind == JsonValueKind.Object && data.Value.TryGetProperty(f.Name, out value);
                if (has)
                    f.SetValue(target, Read(value, f.FieldType, f.Name, owner, depth + 1));
                else if (typeof(Object).IsAssignableFrom(f.FieldType) && depth < 3 && f.GetValue(target) == null && f.DeclaringType.Assembly != standIn)
                    f.SetValue(target, MakeAsset(f.FieldType, f.Name, null, owner, depth + 1));
            }
            JsonElement name;
            if (target is Object && data.HasValue && data.Value.ValueKind == JsonValueKind.Object && data.Value.TryGetProperty("name", out name))
                ((Object)target).name = name.GetString();
            var receiver = target as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnAfterDeserialize();
        }

        // The object of the type and name that the asset is or holds in its fields
        static Object Find(object holder, string name, Type type, int depth)
        {
            var found = holder as Object;
            if (found != null && type.IsInstanceOfType(found) && found.name == name)
                return found;
            if (holder == null || depth > 3 || holder is string || holder.GetType().IsPrimitive)
                return null;
            var values = holder is IList ? ((IList)holder).Cast<object>() : Fields(holder.GetType()).Select(f => f.GetValue(holder));
            return values.Select(v => Find(v, name, type, depth + 1)).FirstOrDefault(o => o != null);
        }

        static object Read(JsonElement value, Type type, string name, GameObject owner, int depth)
        {
            if (value.ValueKind == JsonValueKind.Null)
                return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.ValueKind == JsonValueKind.String)
                    return MakeAsset(type, value.GetString(), null, owner, depth);
                JsonElement target;
                if (value.TryGetProperty("$ref", out target))
                    return owner.transform.root.GetComponent(FindType(target.GetString()));
                if (value.TryGetProperty("$asset", out target))
                {
                    var path = target.GetString();
                    int at = path.LastIndexOf('/');
                    return Find(Resources.Loaded(path.Substring(0, at)), path.Substring(at + 1), type, 0);
                }
                return MakeAsset(type, name, value, owner, depth);
            }
            if (type == typeof(string))
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            if (type.IsEnum)
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt64());
            if (type == typeof(bool))
                return value.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(value.GetDouble(), type);
            if (type.IsArray || IsList(type))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = value.EnumerateArray().Select((e, i) => Read(e, elem, name + i, owner, depth)).ToList();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in items)
                    list.Add(e);
                return list;
            }
            var obj = NewInstance(type);
            Fill(obj, value, owner, depth);
            return obj;
        }
    }
}
