/// <summary>
///     The shared materials of the Materials list, by index.
/// </summary>
public enum MaterialType : byte
{
    Sprite,
    Grayscale,
    UINormal
}
