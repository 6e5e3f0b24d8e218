// Stand-in for the game's NGUI-style TweenScaleMulti (its code is not in this repository): the local scale passes through
// the given scales of a base scale, one after another, in equal parts of the duration.
using UnityEngine;

public class TweenScaleMulti : UITweener
{
    Vector3 baseScale = Vector3.one;
    Vector3[] scales = { Vector3.one };

    public static TweenScaleMulti Begin(GameObject go, float duration, Vector3 baseScale, params Vector3[] scales)
    {
        var tween = go.GetComponent<TweenScaleMulti>() ?? go.AddComponent<TweenScaleMulti>();
        tween.duration = duration;
        tween.baseScale = baseScale;
        tween.scales = scales.Length > 0 ? scales : new[] { Vector3.one };
        tween.onFinished.Clear();
        tween.PlayForward();
        tween.ResetToBeginning();
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float at = factor * (scales.Length - 1);
        int i = Mathf.Min(Mathf.FloorToInt(at), scales.Length - 1);
        var scale = i + 1 < scales.Length ? Vector3.Lerp(scales[i], scales[i + 1], at - i) : scales[i];
        transform.localScale = Vector3.Scale(baseScale, scale);
    }
}
