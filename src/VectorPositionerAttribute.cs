using UnityEngine;

/// <summary>
///     Marks a position field that the inspector lets the designer place on the map.
/// </summary>
public class VectorPositionerAttribute : PropertyAttribute
{
}
