/*
 * Keeps a HUD list of buttons for the current player's active quest stages in step with quest,
 * player and window events. Awake stores the instance for static access and subscribes to those
 * events, and OnDestroy removes the same handlers. Most quest events lead to Reset, which rebuilds
 * the list from all the player's quests. Completion instead lets the matching button play its hide
 * animation and rebuild afterwards. Quests that begin after the first five seconds since level
 * load, from orders that are not IsLoaded, are kept as new until their button removes them.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;

public class UIActiveQuest : MonoBehaviour
{
    public static UIActiveQuest instance;
    /// <summary>
    /// Quests whose buttons show the new marker. It is cleared before and after a load of the
    /// current player, and buttons remove entries through RemoveFromNew.
    /// </summary>
    private readonly List<QuestData> _newtList = new List<QuestData>();

    [SerializeField] private GUIList questGuiList;

    public GUIList QuestGuiList
    {
        get { return questGuiList; }
    }

    private void Awake()
    {
        instance = this;
        Player.OnBeforeLoad += PlayerOnOnBeforeLoad;
        Player.OnAfterLoaded += Player_OnAfterLoaded;
        Player.OnActiveChanged += PlayerOnOnActiveChanged;
        GUIManager.OnWindowOpened += GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed += GUIManager_OnWindowClosed;
        CBQuestManager.OnQuestPending += CBQuestManager_OnQuestPending;
        CBQuestManager.OnQuestBegin += CbQuestManagerOnOnQuestBegin;
        CBQuestManager.OnQuestComplete += CBQuestManager_OnQuestComplete;
        CBQuestManager.OnQuestStage += CBQuestManager_OnQuestStage;
    }

    private void OnDestroy()
    {
        Player.OnBeforeLoad -= PlayerOnOnBeforeLoad;
        Player.OnAfterLoaded -= Player_OnAfterLoaded;
        Player.OnActiveChanged -= PlayerOnOnActiveChanged;
        GUIManager.OnWindowOpened -= GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed -= GUIManager_OnWindowClosed;
        CBQuestManager.OnQuestPending -= CBQuestManager_OnQuestPending;
        CBQuestManager.OnQuestBegin -= CbQuestManagerOnOnQuestBegin;
        CBQuestManager.OnQuestComplete -= CBQuestManager_OnQuestComplete;
        CBQuestManager.OnQuestStage -= CBQuestManager_OnQuestStage;
    }

    private void PlayerOnOnBeforeLoad(Player _player, bool _b)
    {
        _newtList.Clear();
    }

    /// <summary>
    /// The list comes back only when no window at all is open and the active player is the current
    /// one. Clearing isPlayAnim on each button unblocks the next Reset, which returns early while
    /// any button reports a running hide animation.
    /// </summary>
    private void GUIManager_OnWindowClosed(WindowBase window = null)
    {
        if (GUIManager.Instance.AnyWindowsOpened())
        {
            return;
        }

        if (Player.Active.IsCurrent())
        {
            questGuiList.gameObject.SetActive(true);
            foreach (UiActiveQuestButton indicator in questGuiList.entries)
            {
                indicator.isPlayAnim = false;
            }
        }
    }

    private void GUIManager_OnWindowOpened(WindowBase window = null)
    {
        // Secondary windows leave the list visible. A null window, as passed from
        // PlayerOnOnActiveChanged, always hides it.
        if (window != null && (window.Settings & WindowBase.WindowSettings.Secondary) != 0)
        {
            return;
        }

        questGuiList.gameObject.SetActive(false);
    }

    private void PlayerOnOnActiveChanged(Player player)
    {
        if (player.IsCurrent())
        {
            GUIManager_OnWindowClosed();
        }
        else
        {
            GUIManager_OnWindowOpened();
        }
    }

    private void Player_OnAfterLoaded(Player player, bool arg2)
    {
        if (player.IsCurrent())
        {
            // The freshly loaded current player starts with no quests marked new; for any other
            // player the list is only hidden.
            _newtList.Clear();
            Reset();
        }
        else
        {
            questGuiList.gameObject.SetActive(false);
        }
    }

    private void CBQuestManager_OnQuestStage(QuestActionsOrder questActionsOrder, QuestActions arg2)
    {
        Reset();
    }

    private void CBQuestManager_OnQuestComplete(QuestActionsOrder questActionsOrder)
    {
        if (questActionsOrder != null)
        {
            // If a button for the completed order is in the list, its hide animation runs and that
            // button triggers the rebuild once the animation ends; otherwise the list is rebuilt
            // at once.
            foreach (UiActiveQuestButton indicator in questGuiList.entries)
                {
                    if (indicator != null && indicator.QuestActionsOrder != null &&
                        indicator.QuestActionsOrder.Equals(questActionsOrder))
                    {
                        indicator.HideAnim();
                        return;
                    }
                }
        }

        Reset(questActionsOrder);
    }

    private void CBQuestManager_OnQuestPending(QuestData quest)
    {
        Reset(quest.Order);
    }

    private void CbQuestManagerOnOnQuestBegin(QuestActionsOrder questActionsOrder)
    {
        // Quests that begin within five seconds of level load are neither marked new nor trigger a
        // rebuild.
        if (Time.timeSinceLevelLoad < 5)
        {
            return;
        }

        if (!questActionsOrder.IsLoaded)
        {
            _newtList.AddOnce(questActionsOrder.OwnerQuest);
        }

        Reset();
    }

    public void Reset(QuestActionsOrder current = null)
    {
        // The rebuild is skipped while any button is still playing its hide animation, so that
        // button is not cleared or reused mid-animation.
        foreach (UiActiveQuestButton button in questGuiList.entries)
        {
            if (button.isPlayAnim)
            {
                return;
            }
        }

        questGuiList.Clear();
        List<QuestActionsOrder> activeList = new List<QuestActionsOrder>();
        var data = Player.Current.Quests.AllQuests;
        foreach (var _l in data)
        {
            // Gathers the current orders of every quest; orders with no active stage are skipped
            // below.
            activeList.AddRange(_l.GetCurrents());
        }

        int index = 0;
        foreach (QuestActionsOrder order in activeList)
        {
            if (order.Active == null)
            {
                continue;
            }

            bool show;

            // Forced statuses override the stage; otherwise only conditional stages get a button.
            // Example: orders whose stages are ForcedVisible, ForcedHidden and conditional, in
            // that order, fill list elements 0 and 1.
            switch (order.Active.WindowStatus)
            {
                case QuestActions.QuestWindowStatus.ForcedHidden:
                    show = false;
                    break;
                case QuestActions.QuestWindowStatus.ForcedVisible:
                    show = true;
                    break;
                default:
                    show = order.Active.IsConditionalStage;
                    break;
            }

            if (show)
            {
                bool isNew = false;
                if (_newtList != null)
                {
                    isNew = _newtList.Contains(order.OwnerQuest);
                }

                ((UiActiveQuestButton)questGuiList.getElement(index++)).Init(order, isNew);
            }
        }
    }

    public static void ResetList()
    {
        instance.Reset();
    }

    public void RemoveFromNew(QuestData quest)
    {
        _newtList.Remove(quest);
    }
}
