/*
 * Stores an entity entry's values as key and text pairs and converts one to the asked type only
 * when it is read. GetValue takes the first pair with the key, then picks the reading by the asked
 * type: database entries by id or by name, assets from Resources by the text, enums by name, and
 * anything else through Convert with the invariant culture. A missing key, a null text or a result
 * that is not of the type gives the fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The named values of one entity entry, read as the type asked for: numbers, flags, texts, entries of the entity or
    ///     item database (by id or name) and assets (by name).
    /// </summary>
    [Serializable]
    public class FilterValuesLocalData
    {
        [Serializable]
        public class Value
        {
            public string key;
            public string value;
        }

        public List<Value> list = new List<Value>();

        public T GetValue<T>(string _key, T _fallback)
        {
            var _found = list.Find(v => v.key == _key);
            if (_found == null || _found.value == null)
            {
                return _fallback;
            }
            var _type = typeof(T);
            int _id;
            // The text counts as an id only when it parses whole as an integer, so "12" looks up
            // id 12 while "12a" or "Oak" is looked up by name.
            bool _isId = int.TryParse(_found.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _id);
            object _result;
            if (typeof(EntityData).IsAssignableFrom(_type))
            {
                _result = _isId ? EntityDatabase.instance[_id] : EntityDatabase.instance.GetByName(_found.value);
            }
            else if (typeof(ItemData).IsAssignableFrom(_type))
            {
                _result = _isId ? ItemDatabase.instance[_id] : ItemDatabase.instance.GetItemDataByName(_found.value);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(_type))
            {
                _result = Resources.Load(_found.value, _type);
            }
            else if (_type.IsEnum)
            {
                _result = Enum.Parse(_type, _found.value);
            }
            else
            {
                _result = Convert.ChangeType(_found.value, _type, CultureInfo.InvariantCulture);
            }
            // A null result fails the is-test and gives the fallback, so an asset Resources.Load
            // did not find reads as the fallback.
            return _result is T ? (T)_result : _fallback;
        }
    }
}
