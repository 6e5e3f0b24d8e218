/*
 * Builds the main scene at start: Awake creates each root object in turn, either as a new
 * GameObject with its component or as an instance of a prefab from Resources. Some objects are
 * parented under objects made earlier in the same method, and later steps read instances that
 * earlier steps set up, so the order of the lines matters. Once the player is loaded, the
 * analytics session starts and the first tutorial plays for a player who has never played it.
 */
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Fences;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
///     The game's start: creates the root objects of the main scene in the order the code needs them.
/// </summary>
public class GameStart : MonoBehaviour
{
    private Tutorial firstTutorial;

    void Awake()
    {
        new GameObject("Clocks", typeof(Clocks));
        new GameObject("DataManager", typeof(DataManager));
        new GameObject("RemoteConfig", typeof(RemoteConfig));
        new GameObject("MimeniaAnalytics", typeof(MimeniaAnalytics));
        // Subscribed before the Player object is created further down, so the handler is already
        // in place by the time Player exists.
        Player.OnLoaded += OnPlayerLoaded;
        Instantiate(Resources.Load<BankBundles>("BankBundles")).name = "BankBundles";
        new GameObject("IAPUnityWrapper", typeof(IAPUnityWrapper));
        var _gui = new GameObject("GUIManager", typeof(GUIManager));
        // Needs the GUIManager object from the line above as its parent; HUD, GUIVignette and
        // DropContainer are put under it too.
        Instantiate(Resources.Load<UIMainInterface>("UIMainInterface"), _gui.transform).name = "UIMainInterface";
        new GameObject("Map", typeof(Map));
        // Map.instance is read here, so the Map object must be created first.
        Instantiate(Resources.Load<OceanLayer>("Ocean"), Map.instance.transform).name = "Ocean";
        new GameObject("GameCamera", typeof(GameCamera));
        new GameObject("ClickerManager", typeof(ClickerManager));
        new GameObject("TouristSpawner", typeof(TouristSpawner));
        Instantiate(Resources.Load<SpecialOffers>("SpecialOffers")).name = "SpecialOffers";
        new GameObject("Materials", typeof(Materials));
        Instantiate(Resources.Load<FestivalManager>("FestivalManager")).name = "FestivalManager";
        new GameObject("Player", typeof(Player));
        new GameObject("SocialManager", typeof(SocialManager));
        new GameObject("IGAWorksMimenia", typeof(IGAWorksMimenia));
        new GameObject("BannerRouter", typeof(BannerRouter));
        Instantiate(Resources.Load<HUD>("HUD"), _gui.transform).name = "HUD";
        Instantiate(Resources.Load<UIActiveQuest>("UIActiveQuest"), UIMainInterface.MainInterface.transform).name = "UIActiveQuest";
        Instantiate(Resources.Load<UIQuestNotification>("UIQuestNotification"), UIMainInterface.MainInterface.transform).name = "UIQuestNotification";
        // GUIVignette's Awake registers this instance and hides it at once unless some id has
        // already asked for it.
        Instantiate(Resources.Load<GUIVignette>("GUIVignette"), _gui.transform).name = "GUIVignette";
        Instantiate(Resources.Load<DropContainer>("DropContainer"), _gui.transform).name = "DropContainer";
        GUIManager.Instance.GetWindow<ItemDropInterface>();
        GUIManager.Instance.GetWindow<UIChristmasTreeIndicator>();
        new GameObject("SceneAddLoader", typeof(SceneAddLoader));
        Instantiate(Resources.Load<AreaManager>("AreaManager")).name = "AreaManager";
        Instantiate(Resources.Load<SoaringText>("SoaringText"), UIMainInterface.MainInterface.transform).name = "SoaringText";
        Map.instance.gameObject.AddComponent<MapSimple>();
        Instantiate(Resources.Load<HouseFenceBuilder>("HouseFenceBuilder")).name = "HouseFenceBuilder";
        // Parented to HUD.instance, which HUD's Awake set when the HUD prefab was instantiated
        // above.
        Instantiate(Resources.Load<UIItemCountSlider>("UIItemCountSlider"), HUD.instance.transform).name = "UIItemCountSlider";
        // Kept in a field because OnPlayerLoaded passes this same instance to Tutorials.
        firstTutorial = Instantiate(Resources.Load<Tutorial>("TutorialFirst"));
        firstTutorial.name = "TutorialFirst";
    }

    void OnDestroy()
    {
        // Player.OnLoaded is static and keeps a reference to its handlers, so without this it
        // would go on calling a destroyed component.
        Player.OnLoaded -= OnPlayerLoaded;
    }

    // The game's own analytics start their session once the player is loaded; a new player starts the first tutorial, which
    // goes on where it was when it was saved running, and does not start again once played
    void OnPlayerLoaded(Player _player, bool _current)
    {
        MimeniaAnalytics.OnPlayerLoaded();
        if (Tutorials.PlayCount(firstTutorial) == 0)
        {
            Tutorials.Play(firstTutorial);
        }
    }
}
