/// <summary>
///     The look of a sprite: the index of its material in each swap list of Materials.
/// </summary>
public enum SpriteMode
{
    Normal,
    Grayscale
}
