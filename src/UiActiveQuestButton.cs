/*
 * One HUD button for an active quest order, showing the quest icon and a new, update or done
 * marker. UIActiveQuest calls Init when it rebuilds its list. Progress events on the order's
 * active stage switch the marker. A completed order plays a hide animation and then asks
 * UIActiveQuest to rebuild. isPlayAnim is shared with UIActiveQuest, which skips rebuilding while
 * any button has it set.
 */
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;

public class UiActiveQuestButton : GUIItem
{
    [SerializeField] private Image image;
    [SerializeField] private Button button;
    [SerializeField] private ResourceIndicator indicatorDone;
    [SerializeField] private ResourceIndicator indicatorUpdate;
    [SerializeField] private GameObject indicatorNew;
    [SerializeField] private GameObject shine;
    public bool isPlayAnim;

    private QuestActionsOrder _questActionsOrder;

    public bool currentIsNew = false;

    public Animation anim;

    public QuestActionsOrder QuestActionsOrder
    {
        get { return _questActionsOrder; }
    }

    public void Init(QuestActionsOrder _questActionsOrder, bool isNew)
    {
        isPlayAnim = false;
        image.sprite = _questActionsOrder.OwnerQuest.icon;
        this._questActionsOrder = _questActionsOrder;
        HideAllIndicators();
        currentIsNew = isNew;
        if (IsComplete())
        {
            ShowDone();
        }
        else if (currentIsNew)
        {
            ShowNew();
        }

        // Buttons are reused across rebuilds, so old listeners are removed first. A click clears
        // the new and update markers. During a completion hide animation it ends the wait and
        // rebuilds the list; otherwise it opens the quest's details.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            HideIndicators();
            if (_questActionsOrder.IsComplete && isPlayAnim)
            {
                isPlayAnim = false;
                UIActiveQuest.ResetList();
            }
            else
            {
                QuestsInterface.Show(_questActionsOrder);
            }
        });
    }

    private void OnEnable()
    {
        // Removing before adding keeps at most one subscription of this handler.
        CBQuestManager.OnQuestUpdateProgress -= CBQuestManager_OnQuestUpdateProgress;
        CBQuestManager.OnQuestUpdateProgress += CBQuestManager_OnQuestUpdateProgress;
        StartCoroutine(Check());
    }

    private void OnDisable()
    {
        CBQuestManager.OnQuestUpdateProgress -= CBQuestManager_OnQuestUpdateProgress;
        // A disabled button must not leave isPlayAnim set, or UIActiveQuest.Reset would keep
        // returning early.
        isPlayAnim = false;
    }

    private void HideAllIndicators()
    {
        indicatorNew.gameObject.SetActive(false);
        shine.gameObject.SetActive(false);
        indicatorDone.gameObject.SetActive(false);
        indicatorUpdate.gameObject.SetActive(false);
    }

    private void HideIndicators()
    {
        currentIsNew = false;
        indicatorUpdate.gameObject.SetActive(false);
        indicatorNew.gameObject.SetActive(false);
        UIActiveQuest.instance.RemoveFromNew(_questActionsOrder.OwnerQuest);
    }

    private void ShowDone()
    {
        indicatorNew.gameObject.SetActive(false);
        UIActiveQuest.instance.RemoveFromNew(_questActionsOrder.OwnerQuest);
        indicatorUpdate.gameObject.SetActive(false);
        indicatorDone.gameObject.SetActive(true);
        indicatorDone.FinalPulseAnimation();
        shine.gameObject.SetActive(true);
    }

    private void ShowUpdate()
    {
        indicatorNew.gameObject.SetActive(false);
        UIActiveQuest.instance.RemoveFromNew(_questActionsOrder.OwnerQuest);
        indicatorUpdate.gameObject.SetActive(true);
        indicatorDone.gameObject.SetActive(false);
        indicatorUpdate.FinalPulseAnimation();
    }

    private void ShowNew()
    {
        indicatorNew.gameObject.SetActive(true);
    }

    private bool IsComplete()
    {
        // True only when every objective of every stage is complete. An order with no stages or
        // objectives counts as complete.
        List<QuestActions> stages = _questActionsOrder.Acts;
        foreach (QuestActions stage in stages)
        {
            List<QuestActions.Objective> objectives = stage.GetObjectives();
            foreach (QuestActions.Objective objective in objectives)
            {
                if (!objective.IsComplete)
                {
                    return false;
                }
            }
        }

        return true;
    }

    private void CBQuestManager_OnQuestUpdateProgress(QuestActions stage, QuestLogic arg2)
    {
        // Progress on any stage other than the order's active one is ignored.
        if (_questActionsOrder.Active == stage)
        {
            if (IsComplete())
            {
                ShowDone();
            }
            else
            {
                ShowUpdate();
            }
        }
    }

    public void HideAnim()
    {
        // Skipped for an inactive button or one already animating, so the animation and its end
        // routine start only once.
        if(!gameObject.activeInHierarchy ||  isPlayAnim || anim.isPlaying)
            return;
        
        isPlayAnim = true;
        anim.Play("HideAnimation");
        // The end routine runs on the main interface object, so it keeps going even if this button
        // is deactivated meanwhile.
        UIMainInterface.MainInterface.StartCoroutine(HideAnimEnd());
    }

    public IEnumerator HideAnimEnd()
    {
        // After half a second a puff plays at the navigation coordinate under the button's screen
        // position, and then the flag is cleared and the list rebuilt.
        yield return new WaitForSeconds(0.5f);
        ClickerObjectBase.PlayPuff(
            GameCamera.instance.ScreenPointToNavCoord(
                RectTransformUtility.WorldToScreenPoint(HUD.Camera, transform.position),
                GameCamera.CameraActive), "Puff"
        );

        isPlayAnim = false;
        UIActiveQuest.ResetList();
    }

    private IEnumerator Check()
    {
        // Polls every frame until the order is complete, and HideAnim then sets isPlayAnim, which
        // ends the loop. If the flag is still set three seconds later, it is cleared and the list
        // rebuilt so Reset is not left blocked.
        while (!isPlayAnim && !anim.isPlaying)
        {
            if (_questActionsOrder != null && _questActionsOrder.IsComplete)
            {
                HideAnim();
            }

            yield return null;
        }

        yield return new WaitForSeconds(3f);
        if (isPlayAnim)
        {
            isPlayAnim = false;
            UIActiveQuest.ResetList();
        }
    }
}
