using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
///     Shared extension methods of the game.
/// </summary>
public static class Extensions
{
    /// <summary>A random element (of those that pass the filter); default when there is none.</summary>
    public static T GetRandom<T>(this IList<T> _list, Func<T, bool> _filter = null)
    {
        var candidates = _filter == null ? _list : _list.Where(_filter).ToList();
        if (candidates == null || candidates.Count == 0)
            return default(T);
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>The object converted to T (parsed numbers, boxed enums, bools, strings); default when it does not convert.</summary>
    public static T Cast<T>(this object _object)
    {
        return Cast(_object, default(T));
    }

    /// <summary>The object converted to T (parsed numbers, boxed enums, bools, strings); the fallback when it does not convert.</summary>
    public static T Cast<T>(this object _object, T _fallback)
    {
        object result;
        return TryConvert(_object, typeof(T), out result) ? (T) result : _fallback;
    }

    /// <summary>Adds the value under the key or overwrites the one there.</summary>
    public static void Replace<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _value)
    {
        _dictionary[_key] = _value;
    }

    /// <summary>The value under the key; the fallback when the dictionary is null or lacks the key.</summary>
    public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _fallback = default(TValue))
    {
        TValue value;
        if (_dictionary == null || _key == null || !_dictionary.TryGetValue(_key, out value))
            return _fallback;
        return value;
    }

    /// <summary>Whether the index lies inside the list (false for a null list).</summary>
    public static bool IsInRange<T>(this IList<T> _list, int _index)
    {
        return _list != null && _index >= 0 && _index < _list.Count;
    }

    /// <summary>The element at the index; the fallback when the index is outside the list.</summary>
    public static T Get<T>(this IList<T> _list, int _index, T _fallback)
    {
        return _list.IsInRange(_index) ? _list[_index] : _fallback;
    }

    /// <summary>The value of a public static field or const of the type or its bases (the nearest one); default when there is none.</summary>
    public static T GetStaticFieldValue<T>(this Type _type, string _fieldName)
    {
        for (var type = _type; type != null; type = type.BaseType)
        {
            var field = type.GetField(_fieldName, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (field != null)
                return field.GetValue(null).Cast<T>();
        }
        return default(T);
    }

    /// <summary>Invokes the action when it is not null.</summary>
    public static void Execute(this Action _action)
    {
        if (_action != null)
            _action();
    }

    /// <summary>Invokes the action with the argument when it is not null.</summary>
    public static void Execute<T>(this Action<T> _action, T _arg)
    {
        if (_action != null)
            _action(_arg);
    }

    /// <summary>The localised text of the tag (= Language.Get).</summary>
    public static string Localize(this string _tag)
    {
        return Language.Get(_tag);
    }

    /// <summary>The value of the key converted to T (= JSONHelper.Get); the fallback when the object is null.</summary>
    public static T Get<T>(this JsonObject _data, string _key, T _fallback = default(T))
    {
        return JSONHelper.Get(_data, _key, _fallback);
    }

    private static bool TryConvert(object _value, Type _type, out object _result)
    {
        _result = null;
        if (_value == null)
            return false;
        if (_type.IsInstanceOfType(_value))
        {
            _result = _value;
            return true;
        }
        var type = Nullable.GetUnderlyingType(_type) ?? _type;
        try
        {
            if (type.IsEnum)
            {
                if (!(_value is Enum) && !IsInteger(_value))
                    return false;
                _result = Enum.ToObject(type, Convert.ChangeType(_value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
                return true;
            }
            if (_value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                var value = _value is Enum && type != typeof(string)
                    ? Convert.ChangeType(_value, Enum.GetUnderlyingType(_value.GetType()), CultureInfo.InvariantCulture)
                    : _value;
                _result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
        }
        catch (InvalidCastException)
        {
        }
        catch (FormatException)
        {
        }
        catch (OverflowException)
        {
        }
        catch (ArgumentException)
        {
        }
        _result = null;
        return false;
    }

    private static bool IsInteger(object _value)
    {
        return _value is sbyte || _value is byte || _value is short || _value is ushort || _value is int || _value is uint || _value is long || _value is ulong;
    }

    public static void Execute<T1, T2>(this Action<T1, T2> _action, T1 _arg1, T2 _arg2)
    {
        if (_action != null)
            _action(_arg1, _arg2);
    }

    public static void Execute<T1, T2, T3>(this Action<T1, T2, T3> _action, T1 _arg1, T2 _arg2, T3 _arg3)
    {
        if (_action != null)
            _action(_arg1, _arg2, _arg3);
    }

    /// <summary>The element at the index clamped into the list.</summary>
    public static T GetClamped<T>(this IList<T> _list, int _index)
    {
        return _list[Math.Max(0, Math.Min(_index, _list.Count - 1))];
    }

    public static T First<T>(this IList<T> _list)
    {
        return _list[0];
    }

    /// <summary>The first element, or the fallback for an empty or null list.</summary>
    public static T First<T>(this IList<T> _list, T _fallback)
    {
        return _list != null && _list.Count > 0 ? _list[0] : _fallback;
    }

    public static T Last<T>(this IList<T> _list)
    {
        return _list[_list.Count - 1];
    }

    /// <summary>The last element, or the fallback for an empty or null list.</summary>
    public static T Last<T>(this IList<T> _list, T _fallback)
    {
        return _list != null && _list.Count > 0 ? _list[_list.Count - 1] : _fallback;
    }

    public static List<T> ToList<T>(this T[] _array)
    {
        return new List<T>(_array);
    }

    public static bool Contains<T>(this IEnumerable<T> _items, Func<T, bool> _predicate)
    {
        return _items.Any(_predicate);
    }

    /// <summary>Index of the first element that matches; -1 when none does.</summary>
    public static int IndexOf<T>(this T[] _array, Func<T, bool> _predicate)
    {
        for (int _i = 0; _i < _array.Length; _i++)
            if (_predicate(_array[_i]))
                return _i;
        return -1;
    }

    /// <summary>Adds the item unless the list holds it already.</summary>
    public static void AddOnce<T>(this List<T> _list, T _item)
    {
        if (!_list.Contains(_item))
            _list.Add(_item);
    }

    /// <summary>The value of the key; a new one is added when there is none.</summary>
    public static TValue GetOrNew<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key) where TValue : new()
    {
        TValue _value;
        if (!_dictionary.TryGetValue(_key, out _value))
        {
            _value = new TValue();
            _dictionary.Add(_key, _value);
        }
        return _value;
    }

    /// <summary>Stops the coroutine in the slot, starts the routine and keeps it there.</summary>
    public static Coroutine StartCoroutine(this MonoBehaviour _behaviour, IEnumerator _routine, ref Coroutine _slot)
    {
        StopCoroutine(_behaviour, ref _slot);
        _slot = _behaviour.StartCoroutine(_routine);
        return _slot;
    }

    /// <summary>Stops the coroutine in the slot and empties it.</summary>
    public static void StopCoroutine(this MonoBehaviour _behaviour, ref Coroutine _slot)
    {
        if (_slot != null && _behaviour != null)
            _behaviour.StopCoroutine(_slot);
        _slot = null;
    }

    /// <summary>Starts the routine only while the object is active.</summary>
    public static Coroutine StartCoroutineSafe(this MonoBehaviour _behaviour, IEnumerator _routine)
    {
        return _behaviour.gameObject.activeInHierarchy ? _behaviour.StartCoroutine(_routine) : null;
    }

    /// <summary>Runs the action after the given seconds.</summary>
    public static void CallTimeout(this MonoBehaviour _behaviour, Action _action, float _seconds)
    {
        _behaviour.StartCoroutine(Timeout(_action, _seconds));
    }

    private static IEnumerator Timeout(Action _action, float _seconds)
    {
        yield return new WaitForSeconds(_seconds);
        _action();
    }

    public static Vector3 Abs(this Vector3 _v)
    {
        return new Vector3(Mathf.Abs(_v.x), Mathf.Abs(_v.y), Mathf.Abs(_v.z));
    }

    public static Vector3 SetY(this Vector3 _v, float _y)
    {
        return new Vector3(_v.x, _y, _v.z);
    }

    public static Vector3 SetZ(this Vector3 _v, float _z)
    {
        return new Vector3(_v.x, _v.y, _z);
    }

    public static Vector2 xz(this Vector3 _v)
    {
        return new Vector2(_v.x, _v.z);
    }

    /// <summary>A random point on the XZ plane, each axis between min and max times the size.</summary>
    public static Vector3 RandomXZ(this Vector3 _size, float _min, float _max)
    {
        return new Vector3(_size.x * UnityEngine.Random.Range(_min, _max), 0f, _size.z * UnityEngine.Random.Range(_min, _max));
    }

    public static Vector3 RandomXZ(this Vector2 _size, float _min, float _max)
    {
        return new Vector3(_size.x * UnityEngine.Random.Range(_min, _max), 0f, _size.y * UnityEngine.Random.Range(_min, _max));
    }

    /// <summary>A random point inside the collider's bounds.</summary>
    public static Vector3 GetPoint(this BoxCollider _collider)
    {
        var _bounds = _collider.bounds;
        return _bounds.center + Vector3.Scale(_bounds.extents, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
    }

    /// <summary>The localized text with its first letter in capitals.</summary>
    public static string CapitalLocalize(this string _tag)
    {
        var _text = Language.Get(_tag);
        return string.IsNullOrEmpty(_text) ? _text : char.ToUpper(_text[0]) + _text.Substring(1);
    }

    public static string SecToTime(this int _seconds)
    {
        return Mimenia.SDK.Tools.Clocks.SecToTime(_seconds);
    }

    /// <summary>The part of its texture the sprite takes, in texture coordinates (0..1).</summary>
    public static Rect UVs(this Sprite _sprite)
    {
        var _texture = _sprite.texture;
        float _w = Mathf.Max(_texture.width, 1), _h = Mathf.Max(_texture.height, 1);
        return new Rect(_sprite.rect.min.x / _w, _sprite.rect.min.y / _h, _sprite.rect.width / _w, _sprite.rect.height / _h);
    }

    /// <summary>The sprite of the icon: Resources/Icons/&lt;name&gt;.</summary>
    public static Sprite GetSprite(this Icons _icon)
    {
        return Resources.Load<Sprite>("Icons/" + _icon);
    }
}
