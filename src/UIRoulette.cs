/// <summary>
///     The prize wheel window.
/// </summary>
public class UIRoulette : WindowBase
{
    /// <summary>The wheel is spinning</summary>
    public static bool rolling;
}
