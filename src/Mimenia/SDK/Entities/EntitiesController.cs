using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The entities an island starts with (Resources/EntitiesController), each as an entity is saved: its id, the id of
    ///     its entry and its default position.
    /// </summary>
    public static class EntitiesController
    {
        private static JsonArray defaults;

        public static JsonArray Defaults
        {
            get
            {
                if (defaults == null)
                {
                    var _data = JsonObject.FromJson(Resources.Load<TextAsset>("EntitiesController").text);
                    defaults = JSONHelper.Get(_data, "entities", new JsonArray());
                }
                return defaults;
            }
        }

        /// <summary>Where the starting entity of the id stands on a new island; null for an entity that is not one of them</summary>
        public static Vector3? GetDefaultPosition(int _entityId)
        {
            foreach (JsonObject _entity in Defaults)
            {
                if (JSONHelper.Get(_entity, "eID", -1) == _entityId)
                {
                    return new Vector3(JSONHelper.Get(_entity, "x", 0f), 0f, JSONHelper.Get(_entity, "z", 0f));
                }
            }
            return null;
        }
    }
}
