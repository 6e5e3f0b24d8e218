using UnityEngine;

/// <summary>
///     A sprite that faces the camera; its presence marks the root that a pop scales in two dimensions.
/// </summary>
public class Billboard : MonoBehaviour
{
    /// <summary>Turns the transform as the camera is turned, leaving out the rotations about the axes asked for</summary>
    public static void ApplyBillboardRotation(Transform _transform, Camera _camera, bool NullifyY = false, bool NullifyZ = false, bool NullifyX = false)
    {
        var _angles = _camera.transform.eulerAngles;
        _transform.rotation = Quaternion.Euler(NullifyX ? 0f : _angles.x, NullifyY ? 0f : _angles.y, NullifyZ ? 0f : _angles.z);
    }
}
