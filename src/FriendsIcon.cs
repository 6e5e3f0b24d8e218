/*
 * Fills one friend tile with a photo, a shortened name, an invite button and a status mode.
 * Init(friend) binds the tile to that friend's save data. A click loads an available profile;
 * otherwise it subscribes CheckResponse and starts a download, and CheckResponse later refreshes
 * the tile and loads the friend. RefreshStatus maps the save status to a grayscale look and a
 * switcher mode. The two-argument Init only wires the button to a caller-supplied invite callback
 * and sets no tracked friend.
 */
using System;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.SocialPlatforms;

public class FriendsIcon : GUIItem
{
    [SerializeField]
    protected Text name;
    [SerializeField]
    protected RawImage image;
    [SerializeField]
    protected Button inviteButton;
    [SerializeField]
    protected EntityModeSwitcher modeSwitcher;

    SocialManager.SocialData myFriend;

    static FriendReward _rewards;

    public void Init(SocialManager.SocialData friend)
    {
        myFriend = friend;

        SocialManager.instance.LoadIcon(friend, (photo) =>
        {
            image.texture = photo;
        });

        SetName(friend);

        RefreshStatus();

        // Removing the listeners first keeps a reused tile from firing callbacks bound to a
        // previously shown friend.
        inviteButton.onClick.RemoveAllListeners();

        inviteButton.onClick.AddListener(() =>
        {
            if (myFriend.Status == SocialManager.SocialData.SaveStatus.Available)
            {
                Players.LoadFriend(myFriend);
                RefreshStatus();
                return;
            }

            // Unsubscribing before subscribing keeps repeated clicks from registering
            // CheckResponse more than once.
            myFriend.OnServerResponse -= CheckResponse;
            myFriend.OnServerResponse += CheckResponse;

            if (myFriend.Status == SocialManager.SocialData.SaveStatus.NotAvailable)
            {
                SocialManager.DownLoadProfile(myFriend);
            }
            else if (myFriend.Status == SocialManager.SocialData.SaveStatus.WaitingForResponse)
            {
                SoaringText.instance.Init("friendLoading");
            }

            RefreshStatus();
        });
    }

    static FriendReward rewards
    {
        get
        {
            if (_rewards != null) return _rewards;
            _rewards = Player.Current.GetComponent<FriendReward>();
            return _rewards;
        }
    }

    void RefreshStatus()
    {
        SocialManager.SocialData.SaveStatus status = myFriend.Status;
        // A friend who is the active or loading player but not yet loaded is shown as waiting,
        // whatever its own status says.
        if (Players.ActiveOrLoading.UserId == myFriend.id && !Players.ActiveOrLoading.Loaded)
        {
            status = SocialManager.SocialData.SaveStatus.WaitingForResponse;
        }

        image.material = status == SocialManager.SocialData.SaveStatus.Available ?
            null :
            Materials.Get(MaterialType.Grayscale);

        // Mode 2 marks waiting, mode 1 a reward that can be collected for this friend, and mode 0
        // anything else.
        if (status == SocialManager.SocialData.SaveStatus.WaitingForResponse)
        {
            modeSwitcher.Mode = 2;
        }
        else
        {
            modeSwitcher.Mode = rewards.CanCollectReward(myFriend.id) ? 1 : 0;
        }
    }

    void CheckResponse(SocialManager.SocialData _socialData, SocialManager.SocialData.SaveStatus _saveStatus)
    {
        // Detaches itself so each subscription handles a single server response.
        _socialData.OnServerResponse -= CheckResponse;

        RefreshStatus();
        if(Player.Current.IsCurrent())
        {
            Players.LoadFriend(myFriend);
        }
    }

    public void Init(SocialManager.SocialData friend, Action<SocialManager.SocialData> invite)
    {
        SocialManager.instance.LoadIcon(friend, (photo) =>
        {
            image.texture = photo;
        });
        SetName(friend);

        inviteButton.onClick.RemoveAllListeners();

        inviteButton.onClick.AddListener(() =>
        {
            if (invite != null)
                invite(friend);
        });
    }

    void SetName(SocialManager.SocialData _friend)
    {
        // Names over 14 characters are cut at the first space, so "Firstname Lastname" (18) shows
        // "Firstname"; a long name with no space stays whole.
        if (_friend.name.Length > 14)
        {
            int index = _friend.name.IndexOf(" ");
            if (index != -1)
            {
                name.text = _friend.name.Substring(0, index);
                return;
            }
        }
        name.text = _friend.name;
    }
}
