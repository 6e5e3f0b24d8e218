/*
 * Shows one quest in a window. The static Show method gets the window from the GUI manager and
 * opens it. Only if the window reports itself open does Show pass the quest order to LoadData.
 * LoadData cancels an earlier load and keeps the skip flag. It starts a coroutine that fills the
 * title, description, objective lines and rewards over several frames, and it displays the quest
 * giver's model. Giver models are instantiated into mobParent and kept in allMobs, then reused by
 * name. OnClose removes the button listeners added while opening and loading.
 */
using Mimenia.SDK.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestsInterface : Mimenia.SDK.GUI.WindowBase
{

    #region VARIABLES

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private GUIList rewardsItem;

    public GUIList questItem;

    [SerializeField]
    private Button takeRewardButton;

    [SerializeField]
    private Button closeButton;

    private Mimenia.SDK.Entities.EntityBase speakerMob;

    private static QuestsInterface _wnd;

    #endregion VARIABLES

    public override void OnOpen()
    {

        // A listener is added on every open, and OnClose clears it, so repeated opens don't stack
        // close handlers.
        closeButton.onClick.AddListener(() => Close());

        base.OnOpen();
    }

    public override void OnClose()
    {

        closeButton.onClick.RemoveAllListeners();
        // The reward listener is added in IenumeratorLoad each time data loads, so clearing it
        // here drops the handler from the previous showing.
        takeRewardButton.onClick.RemoveAllListeners();
        base.OnClose();
    }

    #region STATIC FUNCTIONS

    internal static void Show(QuestActionsOrder _questActionsOrder, bool isSkip = true)
    {
        // A null order, or an order without an owning quest, returns before the window is fetched
        // or opened.
        if (_questActionsOrder == null || _questActionsOrder.OwnerQuest == null)
        {
            return;
        }
        _wnd = Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<QuestsInterface>();
        _wnd.Open();
        // Open may leave the window closed, and data is loaded only when it actually opened.
        if (_wnd.IsOpened)
        {
            _wnd.LoadData(_questActionsOrder, isSkip);
        }
    }

    #endregion STATIC FUNCTIONS
    private QuestActionsOrder _questActionsOrder;

    IEnumerator IenumeratorLoad(QuestActionsOrder questActionsOrder)
    {             //Load info for display in this window

        _questActionsOrder = questActionsOrder;
        var questData = _questActionsOrder.OwnerQuest;

        titleText.text = (string)questData.Title;
        descriptionText.text = (string)questData.Description;

        // Each yield lets a frame pass. A quest with N objectives passes N+2 yields before its
        // rewards are filled in.
        yield return null;

        int itmCount = 0;

        questItem.Clear();
        var stages = _questActionsOrder.Acts;

        bool allDone = true;

        // skipPrice sums ScalePrice(3) over the incomplete objectives. For example, if it returns
        // 10 and 15 for two of them, the total is 25.
        int skipPrice = 0;
        List<QuestActions.Objective> skipList = new List<QuestActions.Objective>();
        foreach (var stage in stages)
        {
            List<QuestActions.Objective> objectives = stage.GetObjectives();
            foreach (var objective in objectives)
            {
                (questItem.getElement(itmCount++, true) as QuestLine).Init(objective);
                // Any incomplete objective clears allDone. A quest with no objectives leaves it
                // true.
                if (objective.IsComplete == false)
                {
                    allDone = false;

                    skipList.Add(objective);
                    skipPrice += objective.ScalePrice(3);
                }
                yield return null;
            }
        }

        // The label shows the localized take_reward text only when every objective is complete,
        // and the literal "Ok" otherwise.
        takeRewardButton.GetComponentInChildren<Text>().text = allDone ? Language.Get("take_reward") : "Ok";
        takeRewardButton.onClick.AddListener(() =>
         {
             Close();
             // The window closes on any click, but the reward is claimed only if the window was
             // shown with isSkip true and all objectives were done. _isSkip is read at click time.
             if (_isSkip && allDone == true)
             {
                 GetReward();
             }
         });

        yield return null;

        // Rewards come from the order's Active entry, not from OwnerQuest.
        SetRewardItems(questActionsOrder.Active.GetReward());
    }

    [SerializeField]
    private GameObject defaultMob;

    public GameObject mobParent;

    private bool _isSkip = true;
    private void LoadData(QuestActionsOrder questActionsOrder, bool isSkip)
    {
        // Stopping coroutines first keeps a load still running from an earlier call from writing
        // into the same lists.
        StopAllCoroutines();
        _isSkip = isSkip;
        StartCoroutine(IenumeratorLoad(questActionsOrder));
        // The model is shown at once, while the coroutine keeps filling the lists on later frames.
        ShowMob(questActionsOrder.OwnerQuest.GiverPrefab);
    }

    private void SetRewardItems(IList<Mimenia.SDK.Items.Item> items)
    {

        // After Clear, elements are requested from index 0 upward.
        int itmCount = 0;
        rewardsItem.Clear();

        foreach (var itm in items)
        {
            (rewardsItem.getElement(itmCount++, true) as ItemPrefab).Init(itm.id, itm.Count.ToString());
        }
    }
    private void GetReward()
    {
        Mimenia.SDK.Player.Current.Quests.GetReward(_questActionsOrder);
    }


    [SerializeField]
    private float animDelay = 8f;

    private Coroutine animationRoutine;
    List<GameObject> allMobs = new List<GameObject>();

    /// <summary>
    /// Show mob
    /// </summary>
    public void ShowMob(GameObject prefab)
    {

        // A quest without a giver prefab falls back to defaultMob.
        if (prefab == null)
        {
            prefab = defaultMob;
        }
        ShowMobsPrefab(prefab);
    }

    private void HideMobsPrefabs()
    {
        foreach (var mob in allMobs)
        {
            mob.SetActive(false);
        }
    }
    private void SetMob(GameObject mob)
    {
        defaultMob = mob;
    }
    private void ShowMobsPrefab(GameObject prefab)
    {
        // All cached models are hidden first, so only the matched or new one ends up active.
        HideMobsPrefabs();

        foreach (var mob in allMobs)
        {
            // Instances have "(Clone)" stripped from their names in SetMobsPrefab, so a prefab
            // named "Farmer" matches its earlier instance "Farmer".
            if (prefab.name == mob.name)
            {
                mob.gameObject.SetActive(true);
                StartClickerAnim(mob);
                return;
            }
        }
        SetMobsPrefab(prefab);
    }
    private void SetMobsPrefab(GameObject prefab)
    {
        var speakerMob = GameObject.Instantiate(prefab);
        speakerMob.name = speakerMob.name.Replace("(Clone)", string.Empty);
        allMobs.Add(speakerMob);

        var unitApperance = speakerMob.GetComponent<UnitAppearance>();
        if (unitApperance != null)
        {
            unitApperance.enabled = false;
        }
        var billboard = speakerMob.GetComponent<Billboard>();
        if (billboard != null)
        {
            billboard.enabled = false;
        }
        var unit = speakerMob.GetComponent<YardUnit>();
        if (unit != null)
        {
            unit.enabled = false;
        }
        var collider = speakerMob.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        var clicker = speakerMob.GetComponent<ClickerObject>();
        if (clicker != null)
        {
            clicker.enabled = false;
        }
        speakerMob.gameObject.layer = 5;

        speakerMob.transform.SetParent(mobParent.transform);

        // Passing true includes inactive children, so the whole hierarchy moves to layer 5 along
        // with the root.
        var children = speakerMob.GetComponentsInChildren<Transform>(true);
        speakerMob.layer = 5;
        foreach (var child in children)
        {
            child.gameObject.layer = 5;
        }

        // The instance is placed at the parent's origin at unit scale, and its world rotation is
        // set to identity.
        speakerMob.SetActive(false);
        speakerMob.transform.SetParent(mobParent.transform);
        speakerMob.transform.localPosition = Vector3.zero;
        speakerMob.transform.localScale = Vector3.one;
        speakerMob.transform.rotation = Quaternion.identity;
        speakerMob.SetActive(true);

        allMobs.Add(speakerMob);


        StartClickerAnim(speakerMob);
    }

    private void StartClickerAnim(GameObject clicker)
    {
        // Passing this and ref animationRoutine lets the helper run the loop on this window and
        // assign the routine handle into the field.
        UnitAppearance.StartAnimationLoop(clicker.GetComponent<UnitAppearance>(), this, ref animationRoutine);
    }

}
