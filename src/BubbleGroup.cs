using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     The bubbles shown together over a node; the object is named after the group's tag and lies under the node.
/// </summary>
public class BubbleGroup : MonoBehaviour
{
    public List<Bubble> bubbles = new List<Bubble>();

    public int priority;

    [NonSerialized]
    internal float hideAt = float.MaxValue;

    private void Update()
    {
        if (Time.time >= hideAt)
        {
            Bubbles.Hide(this, 0f);
        }
    }
}
