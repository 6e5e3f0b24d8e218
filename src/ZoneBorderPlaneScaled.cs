/*
 * Stretches a UI image across the x-z box, inset by Spacing on each side. Dividing by localScale
 * keeps the world size right: a size of 8 at scale 0.5 gives a sizeDelta of 16.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoneBorderPlaneScaled : ZoneBorderPlane
{
    public Image Img;
    public float Spacing = 0;

    public override void SetSize(Vector3 _min, Vector3 _max)
    {
        _min += new Vector3(Spacing, 0, Spacing);
        _max -= new Vector3(Spacing, 0, Spacing);
        
        RectTransform tr = (RectTransform)transform;
        tr.position = _min;
        Vector3 size = _max - _min;
       
        tr.sizeDelta = new Vector2(size.x / tr.localScale.x, size.z / tr.localScale.y);
    }
}
