/*
 * Converts saved data between JSON text and plain .NET values. FromJson parses with
 * System.Text.Json, and ReadValue walks the parsed tree recursively, building JsonObject,
 * JsonArray, long, double, string and bool values. ToString and JsonArray.ToString both go through
 * WriteValue, which recurses through dictionaries and other enumerables and hands every string and
 * key to WriteString for escaping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
///     A JSON object of saved data: keys in insertion order, values of plain types, JsonObject or JsonArray.
/// </summary>
public class JsonObject : Dictionary<string, object>
{
    /// <summary>JSON text of the object: keys in insertion order, no whitespace, numbers in the invariant culture.</summary>
    public override string ToString()
    {
        var builder = new StringBuilder();
        WriteValue(builder, this);
        return builder.ToString();
    }

    /// <summary>Parses JSON text (objects → JsonObject, arrays → JsonArray, integers → long, other numbers → double); null when the text is no JSON object.</summary>
    public static JsonObject FromJson(string _json)
    {
        if (string.IsNullOrEmpty(_json))
            return null;
        try
        {
            // The options let text with trailing commas and comments parse. The document is
            // disposed when this block ends, so ReadValue copies everything into new objects
            // first.
            using (var document = JsonDocument.Parse(_json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                // A root that is an array or a plain value gives null through the as cast.
                return ReadValue(document.RootElement) as JsonObject;
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object ReadValue(JsonElement _element)
    {
        switch (_element.ValueKind)
        {
            case JsonValueKind.Object:
                // Duplicate property names overwrite one another through the indexer, so the last
                // value wins.
                var result = new JsonObject();
                foreach (var property in _element.EnumerateObject())
                    result[property.Name] = ReadValue(property.Value);
                return result;
            case JsonValueKind.Array:
                var array = new JsonArray(_element.GetArrayLength());
                foreach (var item in _element.EnumerateArray())
                    array.Add(ReadValue(item));
                return array;
            case JsonValueKind.String:
                return _element.GetString();
            case JsonValueKind.Number:
                long integer;
                // The raw text decides the type: "3" gives long 3, "3.0" and "1e2" give doubles,
                // and an integer too large for long, such as 99999999999999999999, fails
                // TryGetInt64 and becomes a double.
                string raw = _element.GetRawText();
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && _element.TryGetInt64(out integer))
                    return integer;
                return _element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    /// <summary>Writes one value as JSON text (shared with JsonArray).</summary>
    internal static void WriteValue(StringBuilder _builder, object _value)
    {
        if (_value == null)
        {
            _builder.Append("null");
        }
        else if (_value is string || _value is char)
        {
            // Strings must be tested before IEnumerable below, or a string would be written as an
            // array of its characters. A char is written as a one-character string.
            WriteString(_builder, _value.ToString());
        }
        else if (_value is bool)
        {
            _builder.Append((bool) _value ? "true" : "false");
        }
        else if (_value is Enum)
        {
            // An enum is written as its number: MaterialType.Grayscale, whose underlying type is
            // byte, writes 1. Without this branch it would fall to the string fallback and be
            // written as its name.
            var number = Convert.ChangeType(_value, Enum.GetUnderlyingType(_value.GetType()), CultureInfo.InvariantCulture);
            _builder.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
        }
        else if (_value is float || _value is double)
        {
            // A float is formatted as a float, so 0.1f writes 0.1 rather than the widened double's
            // 0.10000000149011612. R keeps enough digits to read the same value back.
            double number = Convert.ToDouble(_value, CultureInfo.InvariantCulture);
            // JSON has no NaN or Infinity, so these are written as null.
            if (double.IsNaN(number) || double.IsInfinity(number))
                _builder.Append("null");
            else
                _builder.Append(_value is float ? ((float) _value).ToString("R", CultureInfo.InvariantCulture) : number.ToString("R", CultureInfo.InvariantCulture));
        }
        else if (_value is sbyte || _value is byte || _value is short || _value is ushort || _value is int || _value is uint || _value is long || _value is ulong || _value is decimal)
        {
            // Every integer type reads back as long, or as double when beyond long's range, since
            // ReadValue returns no other number types.
            _builder.Append(Convert.ToString(_value, CultureInfo.InvariantCulture));
        }
        else if (_value is IDictionary<string, object>)
        {
            // Dictionaries are tested before IEnumerable because a dictionary also enumerates, as
            // key-value pairs.
            _builder.Append('{');
            bool first = true;
            foreach (var pair in (IDictionary<string, object>) _value)
            {
                if (!first)
                    _builder.Append(',');
                first = false;
                WriteString(_builder, pair.Key);
                _builder.Append(':');
                WriteValue(_builder, pair.Value);
            }
            _builder.Append('}');
        }
        else if (_value is IEnumerable)
        {
            _builder.Append('[');
            bool first = true;
            foreach (var item in (IEnumerable) _value)
            {
                if (!first)
                    _builder.Append(',');
                first = false;
                WriteValue(_builder, item);
            }
            _builder.Append(']');
        }
        else
        {
            // Any other value is written as a JSON string holding its invariant-culture
            // Convert.ToString text.
            WriteString(_builder, Convert.ToString(_value, CultureInfo.InvariantCulture));
        }
    }

    private static void WriteString(StringBuilder _builder, string _text)
    {
        _builder.Append('"');
        foreach (char c in _text)
        {
            switch (c)
            {
                case '"':
                    _builder.Append("\\\"");
                    break;
                case '\\':
                    _builder.Append("\\\\");
                    break;
                case '\b':
                    _builder.Append("\\b");
                    break;
                case '\f':
                    _builder.Append("\\f");
                    break;
                case '\n':
                    _builder.Append("\\n");
                    break;
                case '\r':
                    _builder.Append("\\r");
                    break;
                case '\t':
                    _builder.Append("\\t");
                    break;
                default:
                    if (c < ' ')
                        _builder.Append("\\u").Append(((int) c).ToString("x4", CultureInfo.InvariantCulture));
                    else
                        _builder.Append(c);
                    break;
            }
        }
        _builder.Append('"');
    }
}
