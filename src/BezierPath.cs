using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     A path on the map drawn as a chain of cubic Bezier segments: anchor, handle, handle, anchor, handle, handle, anchor…
/// </summary>
public class BezierPath : MonoBehaviour
{
    private const int SegmentSteps = 8;

    public Vector3[] points = new Vector3[0];

    /// <summary>Points along the curve, a few to a segment, from the first anchor to the last</summary>
    public Vector3[] GetPath()
    {
        var _result = new List<Vector3>();
        if (points.Length > 0)
        {
            _result.Add(points[0]);
        }
        for (int _s = 0; _s + 3 < points.Length; _s += 3)
        {
            for (int _i = 1; _i <= SegmentSteps; _i++)
            {
                float _t = (float)_i / SegmentSteps, _u = 1f - _t;
                _result.Add(_u * _u * _u * points[_s] + 3f * _u * _u * _t * points[_s + 1] + 3f * _u * _t * _t * points[_s + 2] + _t * _t * _t * points[_s + 3]);
            }
        }
        return _result.ToArray();
    }
}
