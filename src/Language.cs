using System;
using Mimenia.SDK;
using UnityEngine;

/// <summary>
///     The game's localised texts: tag → text of the current language, read once from Resources/Language.
/// </summary>
public static class Language
{
    private static JsonObject strings;

    public static LanguageCode CurrentLanguage { get; private set; } = LanguageCode.en;

    /// <summary>The text of the tag (the tag itself when missing), formatted with the args when there are any.</summary>
    public static string Get(string _tag, params string[] _args)
    {
        if (_tag == null)
            return string.Empty;
        string text = JSONHelper.Get<string>(Strings, _tag, null) ?? _tag;
        if (_args == null || _args.Length == 0)
            return text;
        try
        {
            return string.Format(text, _args);
        }
        catch (FormatException)
        {
            return text;
        }
    }

    private static JsonObject Strings
    {
        get
        {
            if (strings == null)
            {
                var asset = Resources.Load<TextAsset>("Language/" + CurrentLanguage);
                strings = (asset != null ? JsonObject.FromJson(asset.text) : null) ?? new JsonObject();
            }
            return strings;
        }
    }
}
