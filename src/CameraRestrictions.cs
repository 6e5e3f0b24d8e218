using System;

/// <summary>
///     What the owners of the camera's restrictions ask for together (the same flags as GameCamera.Restrictions).
/// </summary>
[Flags]
public enum CameraRestrictions
{
    None = 0,
    LocalSpace = 1
}
