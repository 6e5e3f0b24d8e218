// Stand-in for Unity's Resources (not Unity's code): Load reads Resources/<path>.json from the game's output folder, or gives a
// blank placeholder asset when there is no such file. Loaded assets are kept, as Unity keeps them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset)
                return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (type == typeof(TextAsset))
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
            JsonElement? data = null;
            if (File.Exists(file))
                data = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            asset = Serialization.MakeAsset(type, Path.GetFileName(path), data, null, 0);
            loaded[key] = asset;
            return asset;
        }

        // The asset loaded from the path, of whatever type it was loaded as
        internal static Object Loaded(string path)
        {
            foreach (var pair in loaded)
                if (pair.Key.EndsWith(":" + path) && pair.Value)
                    return pair.Value;
            return null;
        }
    }
}
