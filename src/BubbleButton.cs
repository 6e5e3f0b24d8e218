using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     A bubble that runs its onClick when tapped.
/// </summary>
public class BubbleButton : Bubble, IPointerClickHandler
{
    public Action onClick;

    /// <summary>Turns the bubble by the angle around its node (its tail keeps pointing to the node)</summary>
    public virtual void SetRotation(float _angleDegrees)
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, -_angleDegrees);
    }

    protected void OnTap()
    {
        onClick.Execute();
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        OnTap();
    }
}
