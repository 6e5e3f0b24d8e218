// Stand-in for NGUI's TweenAlpha (not NGUI's code): the alpha of the object's graphic goes from `from` to `to`.
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var graphic = GetComponent<Graphic>();
        if (graphic == null)
            return;
        var color = graphic.color;
        color.a = Mathf.Lerp(from, to, factor);
        graphic.color = color;
    }
}
