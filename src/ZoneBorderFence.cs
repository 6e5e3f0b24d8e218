/*
 * Sets up a fence piece for a side and returns the gap.
 */
using UnityEngine;

public class ZoneBorderFence : ZoneBorderElement
{
    public Sprite FenceFront;
    public Sprite FenceBack;
    public float Gap = 1.5f;
    public override float Init(Side _side)
    {
        Renderer.sprite = _side < Side.FrontLeft ? FenceBack : FenceFront;
        // Even sides (BackLeft, FrontRight) turn 180° and shift along x; odd sides turn 90° and
        // shift along z.
        Trans.localRotation = (byte)_side % 2 == 0 ? Quaternion.Euler(0, 180, 0) : Quaternion.Euler(0, 90, 0);
        Trans.localPosition = (byte)_side % 2 == 0 ? new Vector3(Gap * 0.5f, 0, 0) : new Vector3(0, 0, Gap * 0.5f);
        return Gap;
    }
}
