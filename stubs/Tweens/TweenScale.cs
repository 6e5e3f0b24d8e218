// Stand-in for NGUI's TweenScale (not NGUI's code): the local scale goes from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
