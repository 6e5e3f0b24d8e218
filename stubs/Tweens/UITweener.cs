// Stand-in for NGUI's UITweener (not NGUI's code): after its delay, a tween moves its factor from 0 to 1 (or back) over its
// duration in the frame loop, applies the eased factor, then runs its onFinished callbacks and disables itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public float duration = 1f;
    public float delay;
    public Method method = Method.Linear;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;
    float startTime = -1f;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    void Play(float dir)
    {
        direction = dir;
        startTime = -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction > 0f ? 0f : 1f;
        startTime = -1f;
        OnUpdate(Sample(factor), false);
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(callback));
    }

    void Update()
    {
        if (startTime < 0f)
            startTime = Time.time + delay;
        if (Time.time < startTime)
            return;
        factor = Mathf.Clamp01(factor + direction * (duration > 0f ? Time.deltaTime / duration : 1f));
        bool finished = direction > 0f ? factor >= 1f : factor <= 0f;
        OnUpdate(Sample(factor), finished);
        if (!finished)
            return;
        enabled = false;
        foreach (var callback in onFinished.ToArray())
            callback.Execute();
    }

    float Sample(float f)
    {
        switch (method)
        {
            // These curves are polynomial (EaseIn squares the factor, EaseOut mirrors it,
            // EaseInOut joins the two at 0.5), unlike NGUI, whose EaseIn, EaseOut and EaseInOut
            // follow sine curves. Both start at 0 and end at 1 but give different values in
            // between: EaseIn at 0.5 gives 0.25 here.
            case Method.EaseIn:
                return f * f;
            case Method.EaseOut:
                return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut:
                return f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            case Method.BounceIn:
                return 1f - Bounce(1f - f);
            case Method.BounceOut:
                return Bounce(f);
            default:
                return f;
        }
    }

    static float Bounce(float f)
    {
        if (f < 1f / 2.75f)
            return 7.5625f * f * f;
        if (f < 2f / 2.75f)
            return 7.5625f * (f -= 1.5f / 2.75f) * f + 0.75f;
        if (f < 2.5f / 2.75f)
            return 7.5625f * (f -= 2.25f / 2.75f) * f + 0.9375f;
        return 7.5625f * (f -= 2.625f / 2.75f) * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
