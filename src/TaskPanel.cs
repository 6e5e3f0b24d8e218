/*
 * TaskItem is one queue cell shown in one of three states: a buy-slot button, an empty slot, or a
 * slot with a job icon. TaskPanel rebuilds all of them from a ComponentJobQueueData. The current
 * job gets its own icon, count and timer, each later job fills a cell, the rest of the slots are
 * padded with empty cells, and the cell after them can become the buy button. A coroutine
 * refreshes the timer and speed-up price every second, and so does a pricing-change event. Open
 * wires the speed-up button and Close clears it.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using static Mimenia.SDK.Player;
using Mimenia.SDK.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : GUIItem
{
    [SerializeField] private Text emptyText;
    [SerializeField] private Text priceText;
    [SerializeField] private Image image;
    [SerializeField] private Button OpenClotButton;

    /// <summary>
    /// Listeners are cleared first, so a reused cell never fires an earlier cell's callback. The
    /// price text is optional on this prefab.
    /// </summary>
    public void Init(Action onClick, int price)
    {
        OpenClotButton.onClick.RemoveAllListeners();
        OpenClotButton.onClick.AddListener(() =>
        {
            onClick();
        });
        
        OpenClotButton.gameObject.SetActive(true);
        if (priceText != null)
            priceText.text = price.ToString();
        emptyText.enabled = false;
        image.enabled = false;
    }

    /// <summary>
    /// A null sprite shows the empty text and a sprite shows the icon. Either way the buy button is
    /// hidden.
    /// </summary>
    public void Init(Sprite currentSprite = null)
    {
        OpenClotButton.gameObject.SetActive(false);
        
        bool isEmpty = currentSprite == null;
        emptyText.enabled = isEmpty;
        image.enabled = !isEmpty;

        if (!isEmpty)
            image.sprite = currentSprite;
    }
}
public class TaskPanel : MonoBehaviour
{
    public Button SpeedUpButton;
    public Text titleText;

    public Image CurrentJobImage;
    public Text CurrentJobCountText;
    public Text TimerText;
    public Text EmptyText;

    public Text boostPrice;

    public GUIList SlotItemsList;

    public Image SpeedupPriceIcon;
    private ComponentJobQueueData _jobData;

    /// <summary>
    /// The two callbacks are stored with the job data so that Refresh can rerun Init with the same
    /// arguments.
    /// </summary>
    private Func<bool> canBuySlot;
    private Action onSlotPurchase;

    private void OnEnable()
    {
        // Pairs with OnDisable, so prices are only re-read while the panel is enabled.
        GamePricing.PriceCalculationModified += RefreshTimer;
    }

    private void OnDisable()
    {
        GamePricing.PriceCalculationModified -= RefreshTimer;
    }

    private void RefreshTimer()
    {
        if (_jobData != null && _jobData.GotJob())
            SetTimer();
    }

    public void Refresh()
    {
        if (_jobData != null)
            Init(_jobData, canBuySlot, onSlotPurchase);
    }

    /// <summary>
    /// Rebuilds the whole panel. It also runs through Refresh after a speed-up or a slot purchase.
    /// </summary>
    public void Init(ComponentJobQueueData jobData, Func<bool> _canBuySlot = null, Action _onSlotPurchase = null)
    {
        canBuySlot = _canBuySlot;
        onSlotPurchase = _onSlotPurchase;
        
        this.SlotItemsList.Clear();

        _jobData = jobData;

        // The slot count includes the current job, so the list has one cell fewer. For example, 4
        // slots give cells 0 to 2.
        var slotsCount = jobData.GetQueueSlots() - 1;

        var currentJob = jobData.GetCurrentJob();

        if (currentJob != null)
        {
            SpeedUpButton.gameObject.SetActive(true);
            CurrentJobImage.enabled = true;
            EmptyText.enabled = false;

            CurrentJobImage.sprite = ItemDatabase.instance[currentJob.ID].icon;

            int currentJobCount = currentJob.Count;

            if (currentJobCount > 1)
            {
                CurrentJobCountText.enabled = true;
                CurrentJobCountText.text = "x" + currentJobCount;
            }
            else
            {
                CurrentJobCountText.enabled = false;
            }

            int i = 0;

            Queue<Mimenia.SDK.Entities.EntityJob> jobQueue =
                new Queue<Mimenia.SDK.Entities.EntityJob>(jobData.GetJobs());
            // The head of the job list is skipped, so the cells start from the job after it.
            jobQueue.Dequeue();

            foreach (var job in jobQueue)
            {
                TaskItem item = (TaskItem)SlotItemsList.getElement(i);
                item.Init(job.AsItem.icon);
                i++;
            }

            // Pads the rest of the slots with empty cells. For example, with 4 slots and one
            // waiting job, cell 0 is filled and cells 1 and 2 are empty.
            if (i < slotsCount)
            {
                for (; i < slotsCount; i++)
                {
                    TaskItem item = (TaskItem)SlotItemsList.getElement(i);
                    item.Init();
                }
            }


            //Запускаем таймер
            if (gameObject.activeInHierarchy && _jobData != null)
            {
                StartCoroutine(UpdateTimer());
            }
            else
            {
                StopCoroutine(UpdateTimer());
            }
        }
        else
        {
            SpeedUpButton.gameObject.SetActive(false);
            CurrentJobImage.enabled = false;
            EmptyText.enabled = true;
            CurrentJobCountText.enabled = false;
            TimerText.enabled = false;
            
            // With no current job, every slot cell is shown empty.
            for (int i = 0; i < slotsCount; i++)
            {
                TaskItem item = (TaskItem)SlotItemsList.getElement(i);
                item.Init();
            }
        }

        titleText.text = jobData.Entity.EntityData.name.Localize();

        //Инициализация слота слайда
        bool canBuyNewSlot = this.canBuySlot != null ? this.canBuySlot() : jobData.SlotPrice(slotsCount + 2) > 0;
        if (canBuyNewSlot)
            InitSlotUp();
    }

    private void SpeedUp()
    {
        // Pays gems at the current speed-up price. The callback finishes the current job and
        // rebuilds the panel.
        Payment.Pay(new Mimenia.SDK.Items.Item(Mimenia.SDK.Player.Current.Items.Gems.id, GamePricing.SpeedUpPrice(_jobData.GetCurrentJob())), Mimenia.SDK.Plugins.StatisticTag.SPEEDUP, (() => { _jobData.DoCurrentJob(); Refresh(); }), viewObject: _jobData.Entity.ViewGameObject);
    }

    private void BuySlot()
    {
        // A caller-supplied purchase handler replaces the default flow completely.
        if (onSlotPurchase != null)
        {
            onSlotPurchase();
            return;
        }

        // If the purchase goes through, the panel is rebuilt. Otherwise the bank page opens for
        // the bank currency.
        bool valid = _jobData.SlotPurchase(false);

        if (valid)
            Refresh();
        else
            UIBank.ShowPage(ItemDatabase.instance.bankCurrencyId, Mimenia.SDK.Plugins.StatisticTag.SLOTBUY);
    }

    private void InitSlotUp()
    {
        // The cell index for the next slot is slotNumber - 2, which is just after the last slot
        // cell. For example, 4 slots give slot 5 and cell 3.
        int slotNumber = _jobData.GetQueueSlots() + 1;
        int price = _jobData.SlotPrice(slotNumber);

        TaskItem item = (TaskItem)this.SlotItemsList.getElement(slotNumber - 2);
        item.Init(BuySlot, price);
    }

    /// <summary>
    /// A timer at or below zero hides the text, and a price of zero replaces the icon with the
    /// localized "free" label.
    /// </summary>
    private void SetTimer()
    {
        var timer = _jobData.GetCurrentJob().Timer;
        if (timer > 0f)
        {
            TimerText.text = Clocks.SecToTime(timer);
        }
        else
        {
            TimerText.enabled = false;
        }


        //Обновление ценника и картинки для буста
        int priceSpeedUp = GamePricing.SpeedUpPrice(_jobData.GetCurrentJob());
        if (priceSpeedUp > 0)
        {
            SpeedupPriceIcon.gameObject.SetActive(true);
            boostPrice.text = priceSpeedUp.ToString();
        }
        else
        {
            SpeedupPriceIcon.gameObject.SetActive(false);
            boostPrice.text = Language.Get("free");
        }
    }

    private IEnumerator UpdateTimer()
    {
        // A single WaitForSeconds is reused on every tick. When the current job becomes null, the
        // loop ends and the timer text is hidden.
        WaitForSeconds sec = new WaitForSeconds(1f);

        SetTimer();
        TimerText.enabled = true;

        while (_jobData.GetCurrentJob() != null)
        {
            SetTimer();
            yield return sec;
        }

        TimerText.enabled = false;
    }

    /// <summary>
    /// The listener is added here and cleared in Close, so Open and Close are expected to come in
    /// pairs.
    /// </summary>
    public void Open()
    {
        SpeedUpButton.onClick.AddListener(SpeedUp);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        SpeedUpButton.onClick.RemoveAllListeners();
        gameObject.SetActive(false);
    }
}
