using UnityEngine;

/// <summary>
///     Marks a field that the inspector shows only while another field of the object has the value.
/// </summary>
public class ConditionVisibleAttribute : PropertyAttribute
{
    public ConditionVisibleAttribute(string _field, string _value)
    {
    }
}
