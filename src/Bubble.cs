using UnityEngine;

/// <summary>
///     A world-space bubble over a map object; shown in a BubbleGroup by Bubbles.
/// </summary>
public class Bubble : MonoBehaviour
{
}
