using System.Collections;
using UnityEngine;

/// <summary>
///     A transition over the whole screen: its routine covers the screen, calls back for the swap behind it, then uncovers.
/// </summary>
public abstract class ScreenTransition : MonoBehaviour
{
    public delegate void EventHandler();

    /// <summary>The swap has been made</summary>
    protected bool done;

    protected virtual void Awake()
    {
    }

    protected abstract IEnumerator TransitionRoutine(EventHandler onSwap);
}
