/*
 * Shows one quest order: the giver's flag, the visible rewards, and the required items next to the
 * player's current counts. The send, reject and speed-up buttons act on the shared quest board
 * from UIOrdersInterface. A successful rejection refreshes the orders list. A failed rejection or
 * a busy board shows a floating message.
 */
using static Mimenia.SDK.Player;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Handlers.Save;
using Mimenia.SDK.Pings;
using Mimenia.SDK;
using Mimenia.SDK.Quests;

public class UIOrderDetailPanel : MonoBehaviour
{
    public Text title;

    public GUIList rewardList;
    public GUIList needList;

    public Button sendButton, deleteButton;

    public Image flag;

    public Sprite[] flagSprites;

    private QuestInfo _currentQuest;

    public Text ReturnText;

    public Button SpeedUpButton;

    public Text SpeedUpPriceText;

    private EntityBoard questManager => UIOrdersInterface.questManager;

    public void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }

    void Awake()
    {
        // Listeners are attached only once, and Init just swaps the quest they act on.
        sendButton.onClick.AddListener(Send);
        deleteButton.onClick.AddListener(Delete);
        SpeedUpButton.onClick.AddListener(SpeedUp);
    }

    private void Delete()
    {
        if (questManager.TryRejectQuest(_currentQuest))
        {
            UIOrdersInterface.Instance.Refresh(_currentQuest);
        }
        else
        {
            SoaringText.instance.Init(Language.Get("questCantSkip"));
        }
    }

    private void Send()
    {
        // When the board is busy, a message is shown and completion is not attempted.
        if (!questManager.IsAvailable)
        {
            SoaringText.instance.Init(Language.Get("flyingship_busy"));
            return;
        }

        questManager.TryCompleteQuest(_currentQuest, gameObject);
    }

    public void Init(QuestInfo currentQuest)
    {
        _currentQuest = currentQuest;

        // The flag comes from the giver's enum value, and an out-of-range value falls back to the
        // first sprite.
        flag.sprite = (int)currentQuest.questGiver < flagSprites.Length
            ? flagSprites.Get((int)currentQuest.questGiver, null)
            : flagSprites.First(null);
        flag.SetNativeSize();

        int i = 0;

        //Награда
        rewardList.Clear();
        foreach (var reward in currentQuest.rewards)
        {
            // Null rewards, hidden rewards (visibility at Hide or above) and rewards without data
            // get no cell. The counter only advances for shown rewards, so the cells stay
            // contiguous.
            if (reward == null || reward.visibility >= QuestRewardVisibility.Hide || reward.Data == null)
                continue;

            ItemPrefab prefab = (ItemPrefab) rewardList.getElement(i++);
            prefab.Init(reward.itemID, reward.itemCount.ToString());
        }

        //Необходимые ресурсы
        needList.Clear();
        i = 0;
        // Each task cell gets its index, the item, the player's current count, the required count
        // and the icon.
        foreach (var task in currentQuest.tasks)
        {
            if (task == null || task.Data == null)
                continue;

            ((UIOrderTaskItem) needList.getElement(i)).Set(i, task.itemID, Mimenia.SDK.Player.Current.Items.ItemCount(task.itemID),
                task.itemCount, task.Data.icon);
            i++;
        }

        SetSpeedUpPanelActive(false);
    }

    /// <summary>
    /// The speed-up group (the button's parent) and the send button are mutually exclusive. Init
    /// always leaves send visible.
    /// </summary>
    private void SetSpeedUpPanelActive(bool en)
    {
        SpeedUpButton.transform.parent.gameObject.SetActive(en);
        sendButton.gameObject.SetActive(!en);
    }

    private void SpeedUp()
    {
        questManager.SpeedUp(_currentQuest);
    }
}
