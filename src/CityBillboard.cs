/*
 * Shows the player's city name on a billboard text mesh, falling back to the localized "city_name"
 * string while no custom name is stored. The name is saved and loaded through player data under
 * the "cityname" key, and both a change and each redraw raise static callbacks.
 */
using UnityEngine;
using Mimenia.SDK;

public class CityBillboard : LanguageReciever
{
    [SerializeField]
    TextMesh text;

    public static CityBillboard Instance;
    public static System.Action<string> OnNameLoad,
                                        OnNameChanged;

    public float DefaultCharacterSize = .12f,
                    MaxCharacterSize = .25f;

    /// <summary>
    /// Static, so every billboard shares one name; an empty string is what marks the default,
    /// localized name.
    /// </summary>
    static string _cityName = string.Empty;

    public string CityName { get { return _cityName.Length > 0 ? _cityName : Language.Get("city_name"); } }
    public static bool IsDefaultName { get { return _cityName.Length == 0; } }
    /// <summary>
    /// Only spaces are stripped for the check, so "   " is rejected, while the stored name keeps
    /// its original spacing.
    /// </summary>
    public void SetCityName(string name)
    {
        var clear = name.Replace(" ", string.Empty);
        if (clear.Length < 1) return;
        _cityName = name;
        OnNameChanged.Execute(_cityName);
        SetNameForBillboard(CityName);
    }

    /// <summary>
    /// Greedy line wrap in which each word costs its length plus one trailing space. With max 8 and
    /// "New Old Town Hall": "New " leaves 4, "Old" fits at 4+3=7, "Town" overflows at 8+4 and
    /// starts a line at 5, and "Hall" overflows at 5+4. The result is "New Old \r\nTown \r\nHall ".
    /// The first word is always kept on the first line, even when it is too long.
    /// </summary>
    static string SplitString(string[] split, int max)
    {
        var result = string.Empty;
        int current = 0;
        for (int i = 0; i < split.Length; i++) {
            if (i == 0 || current + split[i].Length <= max) {
                result += split[i] + " ";
                current += split[i].Length + 1;
            }
            else {
                current = split[i].Length + 1;
                result += "\r\n" + split[i] + " ";
            }
        }
        return result;
    }

    void SetNameForBillboard(string input)
    {
        // Multi-word names over seven characters wrap at the default size: two words go one per
        // line, and more are wrapped at eight characters.
        if (input.Length>7 && input.Contains(" "))
        {
            text.characterSize = DefaultCharacterSize;
            var words = input.Split(' ');
            text.text =  words.Length == 2 ? input.Replace(" ", "\r\n") : SplitString(words ,8);
        }
        else
        {
            // Size shrinks as the name grows: 10 characters give 2/10 = 0.2, while 5 characters
            // give 0.4, which is capped to MaxCharacterSize.
            var characterSize = (2f / input.Length);
            text.characterSize = characterSize < MaxCharacterSize ? characterSize : MaxCharacterSize;
            text.text = input;
        }
        OnNameLoad.Execute(CityName);
    }

    JsonObject Serialize(Player arg1)
    {
        JsonObject json = new JsonObject();
        json["cityname"] = _cityName;
        return json;
    }

    void Deserialize(Player arg1, JsonObject _jsonObject)
    {
        _cityName = JSONHelper.Get<string>(_jsonObject, "cityname", string.Empty);
    }

    void Awake()
    {
        // The name is registered for saving before it is read back, so the stored value is loaded
        // before the first draw.
        PlayerData.SerializationSubscribe<JsonObject>("cityname", Serialize, Deserialize);
        Deserialize(Player.Active, PlayerData.Get<JsonObject>("cityname", false, Player.Active));
        SetNameForBillboard(CityName);
        Instance = this;
    }

    public override void ChangedLanguage(LanguageCode _code)
    {
        if (IsDefaultName)
            SetNameForBillboard(CityName);
    }
}
