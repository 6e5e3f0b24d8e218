using UnityEngine;

namespace Mimenia.SDK.Plugins
{
    /// <summary>
    ///     The game's event tracking (category, action, label and an optional named value); events go to the log.
    /// </summary>
    public static class Statistics
    {
        public static void TrackEvent(string _category, string _action, string _label)
        {
            Debug.Log("Event " + _category + "/" + _action + "/" + _label);
        }

        public static void TrackEvent(string _category, string _action, string _label, string _key, long _value)
        {
            TrackEvent(_category, _action, _label + " " + _key + "=" + _value);
        }
    }
}
