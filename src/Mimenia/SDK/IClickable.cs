namespace Mimenia.SDK
{
    /// <summary>
    ///     A map object that takes a tap of the camera itself.
    /// </summary>
    public interface IClickable
    {
        void OnTap();
    }
}
