/*
 * Shows the tourist controller's job timer, speed-up price and spawn capacity. OnOpen finds the
 * controller and wires the buttons. If a job is running, it also subscribes to the job's update
 * and finish events: each update refreshes the timer and price, and finishing closes the window.
 * OnClose removes every listener and unsubscribes, so reopening the window does not stack
 * handlers.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UITouristTransport : WindowBase
{
   [Header("Timer")][SerializeField] private Text timer;
   [SerializeField] private Button speedUpButton;
   [SerializeField] private Text speedUpPrice;
   [Header("Capacity")][SerializeField] private Text currentCapacity;
   [SerializeField] private Button upgradeButton;

   private EntityTouristController ctrl;

   public override void OnOpen()
    {
        base.OnOpen();
        ctrl = Mimenia.SDK.Player.Current.Entities.GetEntity<EntityTouristController>();
        speedUpButton.onClick.AddListener(() =>
        {
            ctrl.Job.SpeedUp();
            Close();
        });

        if (ctrl.Job.GotJob())
        {
            ctrl.Job.OnProduceUpdate += RefreshTimer;
            ctrl.Job.OnProduceFinish += OnFinish;
            // Fills the timer and price now instead of waiting for the first update event.
            RefreshTimer(ctrl.Job,ctrl.Job.GetCurrentJob());
            speedUpButton.gameObject.SetActive(true);
        }
        else
        {
            // With no job the timer reads zero and speed-up is hidden, since there is nothing to
            // speed up.
            timer.text = Clocks.SecToTime(0);
            speedUpButton.gameObject.SetActive(false);
        }
        
        currentCapacity.text = ctrl.SpawnCount.Value.ToString();
        
        upgradeButton.gameObject.SetActive(ctrl.SpawnCount.CanUpgrade);
        upgradeButton.onClick.AddListener(() =>
        {
            ctrl.SpawnCount.TryUpgradeDialog(StatisticTag.SLOTBUY,ctrl.ViewGameObject,null,null,DisplayType.Normal,"arrive");
        });
    }

    private void OnFinish(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        Close();
    }

    private void RefreshTimer(ComponentJobQueueData _componentJobQueueData,EntityJob _entityJob)
    {
        timer.text = Clocks.SecToTime(_entityJob.Timer);
        speedUpPrice.text = GamePricing.SpeedUpPrice(_entityJob).ToString();
    }

    public override void OnClose()
    {
        base.OnClose();
        upgradeButton.onClick.RemoveAllListeners();
        speedUpButton.onClick.RemoveAllListeners();
        // The null check skips unsubscribing when OnOpen never set ctrl, and clearing ctrl makes a
        // second close skip it too.
        if (ctrl != null)
        {
            ctrl.Job.OnProduceUpdate -= RefreshTimer;
            ctrl.Job.OnProduceFinish -= OnFinish;
            ctrl = null;
        }
    }
}
