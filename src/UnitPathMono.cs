using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     The path of a yard: the areas its units walk between.
/// </summary>
public class UnitPathMono : MonoBehaviour
{
    [Serializable]
    public class PathPoint
    {
        public PointArea Point = new PointArea();
    }

    /// <summary>A box on the map, in the space of the transform it is read in</summary>
    [Serializable]
    public class PointArea
    {
        public Vector3 center;
        public Vector3 size;

        /// <summary>A world point of the area, random along x and z as asked (else at the center), the area lying in the space of the transform (the world's when null)</summary>
        public Vector3 GetRandomPoint(bool _randomX, bool _randomZ, Transform _space)
        {
            var _point = center + new Vector3(_randomX ? size.x * UnityEngine.Random.Range(-0.5f, 0.5f) : 0f, 0f, _randomZ ? size.z * UnityEngine.Random.Range(-0.5f, 0.5f) : 0f);
            return _space != null ? _space.TransformPoint(_point) : _point;
        }
    }

    public List<PathPoint> Path = new List<PathPoint>();
}
