/// <summary>
///     Typed reading of JsonObject values.
/// </summary>
public static class JSONHelper
{
    /// <summary>The value of the key converted to T; the fallback when data is null, the key is missing or the value does not convert.</summary>
    public static T Get<T>(JsonObject _data, string _key, T _fallback = default(T))
    {
        object value;
        if (_data == null || _key == null || !_data.TryGetValue(_key, out value))
            return _fallback;
        return value.Cast(_fallback);
    }
}
