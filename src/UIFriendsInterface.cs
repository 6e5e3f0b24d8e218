/*
 * Runs the friends window. It opens only when Player.FBAvailible allows, then builds one
 * FriendsIcon per loaded friend and wires the Facebook login and invite buttons. Init is rerun
 * after a login completes and whenever the friends list finishes loading, so the list and buttons
 * follow the latest state. OnOpen subscribes to player-change and friends-loaded events and
 * OnClose removes them; changing the active player closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using System.Collections.Generic;
using Mimenia.SDK.SocialPlatforms;

public class UIFriendsInterface : WindowBase
{
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Button facebookButton;

    [SerializeField]
    private Button addButton;

    [SerializeField]
    private GUIList friendsList;

    void Init()
    {   
        facebookButton.gameObject.SetActive(!SocialManager.facebookLoggedIn);
        facebookButton.onClick.RemoveAllListeners();
        facebookButton.onClick.AddListener(() =>
        {
            if (SocialManager.facebookLoggedIn)
            {
                facebookButton.gameObject.SetActive(false);
                return;
            }

            SocialManager.FacebookLogin(Init);
        });

        addButton.onClick.RemoveAllListeners();
        addButton.onClick.AddListener(() =>
        {
            if (SocialManager.facebookLoggedIn)
            {
                SocialManager.AppRequest();
                return;
            }

            SocialManager.FacebookLogin(Init);
        });

        List<SocialManager.SocialData> friends = SocialManager.friends;

        int index = 0;
        foreach (SocialManager.SocialData friend in friends)
        {
            // Elements are requested by position, so each rerun of Init asks for the same slots
            // starting from zero.
            FriendsIcon icon = (FriendsIcon)friendsList.getElement(index++, true);

            icon.Init(friend);
        }
    }

    protected override bool TryOpen()
    {
        if (Player.FBAvailible) return true;

        // When the window may not open, a floating text built from Player.FBLevel is shown
        // instead.
        SoaringText.instance.Init(Player.FBLevel, 1);

        return false;
    }

    public static void Show()
    {
        GUIManager.Instance.GetWindow<UIFriendsInterface>().Open();
    }

    public override void OnOpen()
    {
        Player.OnActiveChanged += PlayerOnOnActiveChanged;

        closeButton.onClick.AddListener(() =>
        {
            Close();
        });

        Init();

        // This is subscribed after the first Init, so the list is built at once and again when
        // friends load.
        SocialManager.OnFriendsLoaded += OnLoaded;
    }

    void OnLoaded(List<SocialManager.SocialData> _socialDatas)
    {
        Init();
    }

    void PlayerOnOnActiveChanged(Player player)
    {
        Close();
    }

    public override void OnClose()
    {
        Player.OnActiveChanged -= PlayerOnOnActiveChanged;
        closeButton.onClick.RemoveAllListeners();
        SocialManager.OnFriendsLoaded -= OnLoaded;
    }
}
