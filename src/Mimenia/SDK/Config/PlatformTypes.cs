namespace Mimenia.SDK.Config
{
    /// <summary>
    ///     The markets a build is made for.
    /// </summary>
    public enum PlatformTypes
    {
        GOOGLE,
        IOS,
        AMAZON
    }
}
