using UnityEngine;

/// <summary>
///     Marks a Vector3 field that holds a point of the map, which the inspector lets one pick on the scene.
/// </summary>
public class VectorPositionerAttribute : PropertyAttribute
{
}
