using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
}
