/*
 * Shows a quest's remaining time as text and as slider progress, together with the current
 * speed-up price. A coroutine refreshes both once a second until the time runs out. The button
 * asks the shared quest board to speed the quest up.
 */
using System.Collections;
using System.Collections.Generic;
using static Mimenia.SDK.Player;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgressBar : MonoBehaviour
{
    [SerializeField] private Text timeText;
    [SerializeField] private Text priceText;
    [SerializeField] private MainSlider slider;
    [SerializeField] private Button speedUpButton;

    private QuestInfo questInfo;

    private float max;

    private long delta;

    private int myIndex = -1;

    private Coroutine updating;

    private EntityBoard questManager => UIOrdersInterface.questManager;

    public void Init(QuestInfo questInfo, int index)
    {
        this.questInfo = questInfo;
        myIndex = index;
        // The full span is measured from the moment Init runs, so the slider starts at 0 and
        // reaches 1 at zero remaining. For example, max 100 with 25 seconds left gives 0.75.
        max = this.questInfo.time - Clocks.time;
        SetProgress(questInfo.time);

        speedUpButton.onClick.RemoveAllListeners();
        speedUpButton.onClick.AddListener(SpeedUp);

        // The previous update loop is stopped before a new one starts, so reusing the bar for
        // another quest runs only one loop.
        this.StopCoroutine(ref updating);
        updating = StartCoroutine(UpdateProgress());
    }

    private void SpeedUp()
    {
        questManager.SpeedUp(questInfo);
    }

    private void SetProgress(long _seconds)
    {
        delta = _seconds - Clocks.time;

        timeText.text = Clocks.SecToTime(delta);
        slider.value = (max - delta) / max;

        //Обновление ценника на ускорение
        if (questInfo != null)
        {
            priceText.text = GamePricing.SpeedUpPrice(QuestType.ONETIME, questInfo.time).ToString();
        }
    }

    private IEnumerator UpdateProgress()
    {
        // The loop ends once the remaining time reaches zero. SetProgress recomputes that time
        // after each one-second wait.
        while (delta > 0)
        {
            yield return new WaitForSeconds(1f);
            SetProgress(questInfo.time);
        }
    }

    public void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }
}
