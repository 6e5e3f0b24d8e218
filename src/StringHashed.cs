/*
 * Pairs a string with its Animator hash, recomputed whenever Value is set, and converts implicitly
 * to a string, to an int, or from a string.
 */
using UnityEngine;
using Candlelight;

[System.Serializable]
public class StringHashed
{
    [PropertyBackingField("Value")]
    [SerializeField] string value;
    /// <summary>
    /// The hash is serialized next to the text, so Hash returns the stored value without
    /// recomputing it after load.
    /// </summary>
    [SerializeField] int hash;

    public StringHashed() {}
    public StringHashed(string _value)
    {
        Value = _value;
    }

    public string Value
    {
        get { return value; }
        set
        {
            this.value = value;
            this.hash = Animator.StringToHash(value);
        }
    }
    public int Hash { get { return hash; } }

    /// <summary>
    /// Only the text is checked, so an empty or null value counts as undefined.
    /// </summary>
    public bool IsDefined { get { return !string.IsNullOrEmpty(value); } }

    public static implicit operator string(StringHashed _value)
    {
        return _value.Value;
    }
    public static implicit operator int(StringHashed _value)
    {
        return _value.Hash;
    }
    public static implicit operator StringHashed(string _value)
    {
        return new StringHashed(_value);
    }
}
