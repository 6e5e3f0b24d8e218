/*
 * A border plane holding a piece and an inward offset distance.
 */
using UnityEngine;

public class ZoneBorderFiller : ZoneBorderPlane
{
    public ZoneBorderElement Part;
    public float MoveInsideDistance = 1;
    public override void SetSize(Vector3 _min, Vector3 _max)
    {
    }
}
