namespace Mimenia.SDK
{
    /// <summary>
    ///     Languages of the game's texts; the name is the file in Resources/Language.
    /// </summary>
    public enum LanguageCode
    {
        en,
        ru
    }
}
