using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class StorageCategories
{
    public string name;
    public Sprite icon;
    public EntityCategory[] EntityCategory;
    public ItemCategory[] ItemCategory;
}

/// <summary>
/// Storage window listing stored entities and items of one category, with a bar comparing the total
/// item count to the storage size.
/// </summary>
public class UINewStorage : WindowBase
{
    [SerializeField] Button closeButton;
    [SerializeField] Button extendButton;
    [SerializeField] GUIList items;
    [SerializeField] GroupLayoutPool tabs;
    [SerializeField] StorageProgressBar progressBar;
    [SerializeField] StorageCategories[] Categories;
    StorageCategories currentCategory = null;
    Coroutine animRoutine = null;
    public static int _numberBox = -1;
    int lastFill = -1;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(CloseWindow);
        extendButton.onClick.AddListener(ExtendStorage);
        base.Awake();
    }
    void CloseWindow()
    {
        Close();
    }
    void ExtendStorage()
    {
        Close();
        UIExtendStorageInterface.Show();
    }

    private void OnTabClick(int pCatNo)
    {
        currentCategory = Categories[pCatNo];
        FillTabs(pCatNo);
        FillItems();
    }

    public void ChangeCategory(StorageCategories cat = null)
    {
        // A null argument falls back to the third category, so Categories needs at least three
        // entries; FillTabs also defaults to index 2.
        currentCategory = cat ?? Categories[2];
        // IndexOf gives -1 for a category that is not in Categories, and then no tab is drawn as
        // selected.
        FillTabs(Array.IndexOf(Categories, currentCategory));
        FillItems();
    }

    void FillTabs(int pTabNo = 2)
    {
        int tabNo = 0;
        foreach (StorageCategories c in Categories)
        {
            TabItem e = tabs.getElement(tabNo).GetComponent<TabItem>();
            e.Init(c.icon, c.name, tabNo == pTabNo, tabNo, OnTabClick);
            tabNo++;
        }
    }

    void FillItems()
    {
        items.Clear(0);
        // Stops the row loaders of the previous category so they cannot add rows to the list that
        // was just cleared.
        StopAllCoroutines();
        List<EntityData> entityList = new List<EntityData>();
        foreach (EntityCategory cat in currentCategory.EntityCategory)
        {
            entityList.AddRange(Player.Current.Entities.GetEntitiesInStorage(cat));
        }

        if (entityList.Count > 0) StartCoroutine(LoadEntitiesCoroutine(entityList));

        List<Item> itemList = new List<Item>();
        foreach (ItemCategory cat in currentCategory.ItemCategory)
        {
            // After Show was called with a box number, Unique items are left out; OnClose resets
            // the number to -1.
            if (_numberBox != -1 && cat == ItemCategory.Unique) continue; 
            List<Item> categoryItems = Player.Current.Items.GetItemTypesByCategory(cat);
            if (categoryItems != null) itemList.AddRange(categoryItems);
        }

        if (itemList != null) StartCoroutine(LoadItemCoroutine(itemList));
    }

    public void Refresh()
    {
        FillItems();
        progressBar.calcProgress(Player.Current.Items.totalCount(), (int)Player.Current.Items.Size);
    }
    /// <summary>
    /// Adds a row only for items with a positive Count. The wait per step shrinks as the list grows
    /// because it is divided by ten times the list size.
    /// </summary>
    System.Collections.IEnumerator LoadItemCoroutine(IList<Item> itemsArray)
    {
        for (int i = 0; i < itemsArray.Count; i++)
        {
            var item = itemsArray[i];
            int count = (int) item.Count;
            if (count > 0)
            {
                items.GetItem<StorageItem>().Init(item);
            }
            yield return new WaitForSeconds(AnimationTime / (itemsArray.Count * 10));
        }
    }

    /// <summary>
    /// Duplicate entries, by EntityData equality, are dropped before any row is added; after that
    /// one row is added per frame.
    /// </summary>
    System.Collections.IEnumerator LoadEntitiesCoroutine(IList<EntityData> entitiesArray)
    {
        int i = 0;

        List<EntityData> singleEntities = new List<EntityData>();

        foreach (EntityData entityData in entitiesArray)
        {
            if (!singleEntities.Contains(entityData))
                singleEntities.Add(entityData);
        }

        while (i < singleEntities.Count)
        {
            var entityData = singleEntities[i];
            items.GetItem<StorageItem>().Init(entityData);
            i++;
            yield return null;
        }
    }

    public override void OnOpen()
    {
        // Negative only before the first open. Later it holds the count saved at the last close,
        // so the bar animates from that count to the current one.
        if (lastFill < 0)
            lastFill = Player.Current.Items.totalCount();
        progressBar.calcProgress(lastFill, (int)Player.Current.Items.Size);
        ChangeCategory();
        ShowFillAnimation(lastFill, Player.Current.Items.totalCount());
    }

    public override void OnClose()
    {
        // Static so that Show can set it before Open; clearing it here lets the next plain open
        // show Unique items again.
        _numberBox = -1;
        items.Clear();
        if (animRoutine != null)
        {
            StopCoroutine(animRoutine);
            animRoutine = null;
        }
        lastFill = Player.Current.Items.totalCount();
    }

    public void ShowFillAnimation(int _from, int _to)
    {
        if (_from == _to) return;
        // Takes 0.2 s per unit of change, capped at 2 s: a change of 5 lasts 1 s, and 15 or more
        // lasts 2 s.
        Extensions.StartCoroutine(this, FillAnimationRoutine(_from, _to, Mathf.Min(Mathf.Abs(_to - _from) * 0.2f, 2f)), ref animRoutine);
    }

    /// <summary>
    /// The capacity is read once at the start. The last loop frame stays below the end value, so
    /// _to is set exactly after the loop.
    /// </summary>
    IEnumerator FillAnimationRoutine(int _from, int _to, float _length = 2.0f)
    {
        float time = 0f;
        int size = (int)(Player.Current.Items.Size);
        while (time < _length)
        {
            progressBar.calcProgress(Mathf.RoundToInt(Easing.easeInOutCirc(_from, _to, time / _length)), size);
            time += Time.deltaTime;
            yield return null;
        }
        progressBar.calcProgress(_to, size);
        animRoutine = null;
    }

    public void ShowUpdateAnimation(int _from, int _to)
    {
        Extensions.StartCoroutine(this, UpdateAnimationRoutine(_from, _to, 3.0f), ref animRoutine);
    }

    /// <summary>
    /// Same as the fill animation, but the count is held and the capacity is eased from _from to
    /// _to.
    /// </summary>
    IEnumerator UpdateAnimationRoutine(int _from, int _to, float _length = 3f)
    {
        float time = 0f;
        int currentCount = Player.Current.Items.totalCount();
        while (time < _length)
        {
            progressBar.calcProgress(currentCount, Mathf.RoundToInt(Easing.easeInOutCirc(_from, _to, time / _length)));
            time += Time.deltaTime;
            yield return null;
        }
        progressBar.calcProgress(currentCount, _to);
        animRoutine = null;
    }


    /// <summary>
    /// Hides WindowBase.Show. It stores the box number before Open, so FillItems already sees it
    /// during OnOpen.
    /// </summary>
    public static new void Show(int Box = -1)
    {
        _numberBox = Box;
        GUIManager.Instance.GetWindow<UINewStorage>().Open();
    }
}
