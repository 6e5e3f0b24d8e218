/*
 * Runs the level-up window. On open it lists the level's basic rewards and everything the level
 * unlocks, shows the level number, and places a star over the gap in the congratulation text.
 * Buttons are wired once in Awake, and both close and reward simply close the window. Closing
 * grants the reward, resets the banner timer, may post the level to Facebook, and empties the news
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Items;
using Facebook.Unity;

public class UILevelUpInterface : WindowBase
{
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Button fbButton;

    [SerializeField]
    private CheckBoxButton checkBoxButton;

    [SerializeField]
    private GroupLayoutPool newItemPanel;

    [SerializeField]
    private Transform levelStar;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text congratsText;

    [SerializeField]
    private GroupLayoutPool rewardItems;
    [SerializeField]
    private Button rewardButton;

    /// <summary>
    /// This is the level captured when the window opens; ShareWithFriend posts this value on close.
    /// </summary>
    static int _currentLevel;

    protected override void Awake()
    {
        base.Awake();

        fbButton.onClick.AddListener(() =>
        {
            SocialManager.FacebookLogin(AdjustFacebookButton);
        });

        closeButton.onClick.AddListener(() =>
        {
            Close();
        });

        rewardButton.onClick.AddListener(() =>
        {
            Close();
        });
    }

    private void AdjustFacebookButton()
    {
        bool fbLogined = SocialManager.facebookLoggedIn;
        // When logged out, the login button shows. When logged in, that button is hidden, and the
        // share checkbox is shown and ticked by default.
        fbButton.transform.parent.gameObject.SetActive(!fbLogined);
        checkBoxButton.transform.parent.gameObject.SetActive(fbLogined);
        checkBoxButton.Active = fbLogined;
    }

    void OnEnable()
    {
        // Camera restrictions are registered under this window while it is enabled and released in
        // OnDisable.
        GameCamera.Allow
        (
           this,
           GameCamera.Restrictions.None,
           null,
           gameObject
        );
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameCamera.Disallow(this);
    }

    const string levelUpTag = "reached_level";

    void Init()
    {
        _currentLevel = Player.Current.level;
        rewardItems.Clear();
        List<Mimenia.SDK.Items.Item> items = PlayerExperience.BasicReward(Player.Current.level);
        int i = 0;
        foreach (Mimenia.SDK.Items.Item item in items)
        {
            // Rewards without a positive count are skipped, and i only advances for shown ones, so
            // the slots stay contiguous.
            if (item.Count <= 0) continue;

            ItemPrefab prefab = rewardItems.getElement(i, true, true).GetComponent<ItemPrefab>();
            prefab.Init(item.id, item.Count.ToString());
            ++i;
        }

        // Below level 6 the Facebook area is not adjusted here and keeps whatever state it already
        // had.
        if (_currentLevel >= 6)
        {
            AdjustFacebookButton();
        }

        EntityDatabase.NewsReport news = EntityDatabase.GetNews(_currentLevel);

        List<EntityData> newEntities = news.NewEntities;
        List<ItemData> newReceipes = news.NewReceipes;
        List<EntityDatabase.NewsReport.EntityCapacity> newCapacities = news.IncreasedCapacity;

        // One shared index fills the panel in this order: new entities, unlocked entities,
        // recipes, then capacity increases. With 2 new and 1 unlocked entity, the first recipe
        // takes slot 3.
        int newIndex = 0;
        foreach (EntityData entity in newEntities)
        {
            NewItemsPrefab prefab = newItemPanel.getElement(newIndex, true, true).GetComponent<NewItemsPrefab>();
            prefab.InitEntity(entity.id);
            ++newIndex;
        }

        foreach (EntityBase entity in news.Unlocked)
        {
            NewItemsPrefab prefab = newItemPanel.getElement(newIndex, true, true).GetComponent<NewItemsPrefab>();
            prefab.InitEntity(entity.EntityData.id);
            ++newIndex;
        }

        foreach (ItemData receipe in newReceipes)
        {
            // Currency and uncategorised recipes are left out of the news.
            if (receipe.Category == ItemCategory.Currency || receipe.Category == ItemCategory.None)
                continue;
            NewItemsPrefab prefab = newItemPanel.getElement(newIndex, true, true).GetComponent<NewItemsPrefab>();
            prefab.InitItem(receipe.id);
            ++newIndex;
        }

        foreach (EntityDatabase.NewsReport.EntityCapacity capacity in newCapacities)
        {
            NewItemsPrefab prefab = newItemPanel.getElement(newIndex, true, true).GetComponent<NewItemsPrefab>();
            prefab.Init(capacity.Entity.id, capacity.Count);
            ++newIndex;
        }

        levelText.text = _currentLevel.ToString();

        if (animator != null)
            animator.CrossFadeQueued("snow_fall");

        string localizedString = levelUpTag.Localize();
        // The placeholder becomes 8 spaces, and ShiftStar is told to measure exactly those 8
        // characters.
        StartCoroutine(ShiftStar(localizedString.IndexOf("{0}"), 8));
        congratsText.text = localizedString.Replace("{0}", "        ");
    }

    IEnumerator ShiftStar(int index, int length)
    {
        // Waits for the frame to render so the text generator holds the layout of the new text.
        yield return new WaitForEndOfFrame();

        TextGenerator generator = congratsText.cachedTextGenerator;
        float startOfLevel = generator.characters[index].cursorPos.x;
        float endOfLevel = generator.characters[index + length - 1].cursorPos.x;
        // d is the midpoint of the gap, measured from the first space's x to the last space's x
        // plus its width; for example (10 + 45 + 5) / 2 = 30. It is then scaled from generator
        // units to the rect width.
        float d = (startOfLevel + endOfLevel + generator.characters[index + length - 1].charWidth) / 2f;
        levelStar.localPosition = new Vector3(congratsText.rectTransform.sizeDelta.x * d / generator.rectExtents.xMax,
            levelStar.localPosition.y, levelStar.localPosition.z);
    }

    public void ShareWithFriend()
    {
        // Posting needs level 4 or above and a ticked checkbox.
        if (Player.Current.level < 4) return;

        if (checkBoxButton.Active)
        {
            SocialManager.FacebookPostLevelUp(_currentLevel);
        }
    }

    public override void OnOpen()
    {
        Init();
    }

    public override void OnClose()
    {
        PlayerExperience.TakeReward();
        BannerRouter.ResetTimer();
        ShareWithFriend();
        
        newItemPanel.Clear();
    }
}
