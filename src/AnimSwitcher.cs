/*
 * Plays the off animation on every target when enabled, and the on animation when shown.
 */
using UnityEngine;

public class AnimSwitcher : BatchAnimatorBase
{
    public Animator[] Targets;
    public string OffAnim;
    public string OnAnim;

    void OnEnable()
    {
        foreach (var aTarget in Targets)
            aTarget.Play(OffAnim);
    }

    public override Coroutine Show()
    {
        foreach (var aTarget in Targets)
            aTarget.Play(OnAnim);
        // No coroutine is started here, so callers get null.
        return null;
    }
}
