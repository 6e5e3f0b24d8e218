using Mimenia.SDK.Fences;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
///     The game's start: creates the root objects of the main scene in the order the code needs them.
/// </summary>
public class GameStart : MonoBehaviour
{
    void Awake()
    {
        new GameObject("Clocks", typeof(Clocks));
        new GameObject("DataManager", typeof(DataManager));
        Instantiate(Resources.Load<Mimenia.SDK.IAP.BankBundles>("BankBundles")).name = "BankBundles";
        var _gui = new GameObject("GUIManager", typeof(GUIManager));
        Instantiate(Resources.Load<UIMainInterface>("UIMainInterface"), _gui.transform).name = "UIMainInterface";
        new GameObject("Map", typeof(Map));
        Instantiate(Resources.Load<OceanLayer>("Ocean"), Map.instance.transform).name = "Ocean";
        new GameObject("GameCamera", typeof(GameCamera));
        new GameObject("ClickerManager", typeof(ClickerManager));
        new GameObject("Player", typeof(Player));
        Instantiate(Resources.Load<HUD>("HUD"), _gui.transform).name = "HUD";
        Instantiate(Resources.Load<UIActiveQuest>("UIActiveQuest"), UIMainInterface.MainInterface.transform).name = "UIActiveQuest";
        Instantiate(Resources.Load<UIQuestNotification>("UIQuestNotification"), UIMainInterface.MainInterface.transform).name = "UIQuestNotification";
        Instantiate(Resources.Load<GUIVignette>("GUIVignette"), _gui.transform).name = "GUIVignette";
        Instantiate(Resources.Load<DropContainer>("DropContainer"), _gui.transform).name = "DropContainer";
        GUIManager.Instance.GetWindow<ItemDropInterface>();
        new GameObject("SceneAddLoader", typeof(SceneAddLoader));
        Instantiate(Resources.Load<AreaManager>("AreaManager")).name = "AreaManager";
        Instantiate(Resources.Load<SoaringText>("SoaringText"), UIMainInterface.MainInterface.transform).name = "SoaringText";
        Map.instance.gameObject.AddComponent<MapSimple>();
        Instantiate(Resources.Load<HouseFenceBuilder>("HouseFenceBuilder")).name = "HouseFenceBuilder";
    }
}
