/*
 * Shows a window listing the items needed to repair a boat, with a localized question and title.
 * Show gets the window from GUIManager and calls Set. Set opens the window, stores the needs and
 * the upgrade callback, fills one row per item and sets the texts. OnOpen adds the button
 * listeners, and OnClose removes them and clears the rows.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UIRepairBoatInterface : WindowBase
{
    [SerializeField]
    protected Button closeButton;
    [SerializeField]
    protected Button upgradeButton;
	
    [SerializeField]
    protected GUIList needsPrefab;

    [SerializeField]
    protected Text questionText;
    [SerializeField]
    protected Text titleText;

    protected IList<Item> needs;

    /// <summary>
    /// Set stores this and the upgrade button invokes it, and it may be null.
    /// </summary>
    private System.Action onUpgrade;

    /// <summary>
    /// The base version only closes the window, and subclasses can override it.
    /// </summary>
    public virtual void Upgrade()
    {
        Close();
    }

    protected void Init()
    {
        // Rows are fetched by a running index from 0 in list order, and needs must be assigned
        // first, which both Set overloads do.
        int i = 0;
        foreach (Item item in needs)
        {
            (needsPrefab.getElement(i, true) as ItemPrefab).Init(item);
            i++;
        }
    }

    public void Set(IList<Item> needs, System.Action onUpgrade, int currentLevelBoat = -1)
    {
        Open();
        this.needs = needs;
        this.onUpgrade = onUpgrade;
        Init();
        // This overload always uses fixed language keys.
        questionText.text = Language.Get("repair_boat_question");
        titleText.text = Language.Get("repair_boat_title");
	
    }

    /// <summary>
    /// Reached only through the four-argument Show, it takes the title and question keys from the
    /// caller.
    /// </summary>
    private void Set(IList<Item> needs, System.Action onUpgrade, string title, string question)
    {
        Open();
        this.needs = needs;
        this.onUpgrade = onUpgrade;
        Init();
        questionText.text = Language.Get(question);
        titleText.text = Language.Get(title);
	
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(delegate
        {
            Close();
        });

        upgradeButton.onClick.AddListener(delegate
        {
            // The callback runs before Upgrade, so it acts while the window is still open.
            if (onUpgrade != null) onUpgrade();
            Upgrade();
        });
    }

    public override void OnClose()
    {
        closeButton.onClick.RemoveAllListeners();
        upgradeButton.onClick.RemoveAllListeners();
        // Clearing the rows here lets the next Set refill the list from index 0.
        needsPrefab.Clear();
    }
	
    public static void Show(IList<Item> items, System.Action onUpgrade)
    {
        GUIManager.Instance.GetWindow<UIRepairBoatInterface>().Set(items, onUpgrade);
    }

    public static void Show(IList<Item> items, System.Action onUpgrade, string title, string question)
    {
        GUIManager.Instance.GetWindow<UIRepairBoatInterface>().Set(items, onUpgrade,title,question);
    }
}
