/// <summary>
///     The bubble that shows a present is ready.
/// </summary>
public class BubblePresent : Bubble
{
}
