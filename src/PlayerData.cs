/*
 * Keeps per-player custom data in a JsonObject keyed by strings, and lets other code register,
 * under a key, a pair of callbacks that supply a value on save and receive it on load. Serialize
 * writes each registered callback's current value into the store before returning it. Deserialize
 * replaces the store and hands each registered key its stored value. Registrations are static, so
 * they apply to every PlayerData instance, while Get and Set reach the component on the given
 * player or on Player.Current.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using JetBrains.Annotations;

public class PlayerData : PlayerStored
{
    public const string NameShort = "cdt";
    public const string NameFull = "Custom Data";

    /// <summary>
    /// Holds the object-typed callbacks for one key; either may be null, which skips that
    /// direction.
    /// </summary>
    private class Serializator
    {
        public SerializatorDelegate<object> Serialize;
        public DeserializatorDelegate<object> Deserialize;

        public Serializator(SerializatorDelegate<object> _serialize, DeserializatorDelegate<object> _deserialize)
        {
            Serialize = _serialize;
            Deserialize = _deserialize;
        }
    }

    public delegate T SerializatorDelegate<out T>(Player _player);

    public delegate void DeserializatorDelegate<in T>(Player _player, T _data);

    private static readonly Dictionary<string, Serializator> CustomSerializers = new Dictionary<string, Serializator>();

    private JsonObject currentData = new JsonObject();

    /// <summary>
    /// Returns false and keeps the existing pair if the key is already registered, so replacing one
    /// requires SerializationUnsubscribe first. The typed delegates are wrapped into object-typed
    /// adapters, and a null delegate stays null.
    /// </summary>
    public static bool SerializationSubscribe<T>
    (
        string _key,
        SerializatorDelegate<T> _onSerialize,
        DeserializatorDelegate<T> _onDeserialize
    )
    {
        if (CustomSerializers.ContainsKey(_key))
        {
            return false;
        }

        SerializatorDelegate<object> _serializeAdapter =
                _onSerialize != null ? _player => _onSerialize(_player) : (SerializatorDelegate<object>) null;

        // Before reaching the typed callback, the stored object is passed through Cast with
        // default(T).
        DeserializatorDelegate<object> _deserializeAdapter = _onDeserialize != null ? (_player, _data) => _onDeserialize(_player, _data.Cast(default(T))) : (DeserializatorDelegate<object>) null;

        CustomSerializers.Add(_key, new Serializator(_serializeAdapter, _deserializeAdapter));

        return true;
    }

    public static void SerializationUnsubscribe(string _key)
    {
        CustomSerializers.Remove(_key);
    }

    /// <summary>
    /// Returns null when the player has no PlayerData component, which every public method checks
    /// before touching the store.
    /// </summary>
    protected static PlayerData Get(Player _player = null)
    {
        if (_player == null)
        {
            _player = Player.Current;
        }

        return _player.GetComponent<PlayerData>();
    }

    /// <summary>
    /// Delete custom data
    /// </summary>
    /// <param name="_key">Data key for delete. Null for reset all data</param>
    /// <param name="_player">Player to affect. Set null for Player.Current</param>
    public static void ClearData(string _key = null, Player _player = null)
    {
        var _data = Get(_player);

        if (_data != null)
        {
            if (_key != null)
                _data.currentData.Remove(_key);
            else
                _data.currentData.Clear();
        }
    }

    /// <summary>Get custom data</summary>
    /// <param name="_key">Key for data set before</param>
    /// <param name="_refresh">Refresh data</param>
    /// <param name="_player">Player to affect. Set null for Player.Current</param>
    /// <typeparam name="T">Data type</typeparam>
    /// <returns>Stored data</returns>
    [CanBeNull]
    public static T Get<T>(string _key, bool _refresh = false, Player _player = null)
    {
        if (_player == null)
        {
            _player = Player.Current;
        }

        var _data = Get(_player);

        if (_data != null)
        {
            if (!_refresh)
            {
                return JSONHelper.Get(_data.currentData, _key, default(T));
            }

            // With _refresh, a registered serializer's live value is returned without being
            // written into the store. Without a serializer, or when the component is missing, it
            // falls back to the stored value or default(T).
            var _serializator = CustomSerializers.ContainsKey(_key) ? CustomSerializers[_key] : null;

            return _serializator != null && _serializator.Serialize != null
                ? _serializator.Serialize(_player).Cast(default(T))
                : JSONHelper.Get(_data.currentData, _key, default(T));
        }

        return default(T);
    }

    /// <summary>Set custom data</summary>
    /// <param name="_key">Key for quick access in future</param>
    /// <param name="_object">Data to store</param>
    /// <param name="_player">Player to affect. Set null for Player.Current</param>
    public static void Set(string _key, object _object, Player _player = null)
    {
        var _data = Get(_player);

        if (_data == null)
        {
            return;
        }

        // Index assignment adds a new key or overwrites an existing one; the value is stored as
        // given until Serialize runs.
        _data.currentData[_key] = _object;
    }

    public override JsonObject Serialize()
    {
        foreach (var _pair in CustomSerializers)
        {
            if (_pair.Value.Serialize != null)
            {
                currentData.Replace(_pair.Key, _pair.Value.Serialize(Player));
            }
        }

        return currentData;
    }

    public override void Deserialize(JsonObject _data)
    {
        currentData = _data;

        // Each registered key receives its stored value, or null when the key is absent or _data
        // itself is null.
        foreach (var _pair in CustomSerializers)
        {
            _pair.Value.Deserialize?.Invoke(Player, _data != null && _data.ContainsKey(_pair.Key) ? _data[_pair.Key] : null);
        }

        // A null _data is replaced only after the callbacks have run, so later Get, Set and
        // Serialize calls always have an object to work with.
        if (currentData == null)
        {
            currentData = new JsonObject();
        }
    }
}
