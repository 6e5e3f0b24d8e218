using UnityEngine;

/// <summary>
///     Marks a field that the inspector shows only while another field of the object has the value.
/// </summary>
public class ConditionVisibleAttribute : PropertyAttribute
{
    public readonly string Field;
    public readonly string Value;

    public ConditionVisibleAttribute(string _field, string _value)
    {
        Field = _field;
        Value = _value;
    }
}
