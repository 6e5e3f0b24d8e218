/*
 * Runs a festival stall with two sides: a bounded stock of flagged items the player can buy for
 * the basic currency, and a sell side that removes the player's items and adds their sell value to
 * a pending coin reward. Selling starts a job on Festival.Instance and a one-second polling
 * coroutine that raises OnAvailable once NextAvailable passes, and SpeedUp ends that wait early.
 * The stock is regenerated at restock hours, when the player reaches Level, and when it is empty
 * at availability. The wait end, stock, reward and first-generation flag are saved and restored
 * through PlayerData under SaveKey, which Awake subscribes and OnDestroy removes.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Config;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

public class FestivalManager : MonoBehaviour {
    [Tooltip("Ключ для сохранения.")]
    public string SaveKey = "festival";

    [Tooltip("Товары, которые будут включены в список при первой генерации")]
    public Item[] FirstGenerationItems;

    [Tooltip("Количество предметов, которые можно купить")]
    public int SellItemsCount = 4;

    [Tooltip("Максимальное количество предметов, которые можно продать.")]
    public int MaxBuyItemsCount = 4;

    [Tooltip("Уровень, с которого будет доступен фестиваль")]
    public int Level = 1;

    [Tooltip("Часы обновления товаров")]
    public int[] RestockHours;

    [SerializeField]
    [Tooltip("Коэффициент покупки предмета")]
    private float buyKoef = 1.1f;

    [SerializeField]
    [Tooltip("Коэффициент продажи предмета")]
    private float sellKoef = 0.9f;

    [SerializeField]
    [Tooltip("Коэффициент покупки инструмента")]
    private float toolBuyKoef = 5f;

    [SerializeField]
    [Tooltip("Коэффициент продажи инструмента")]
    private float toolSellKoef = 4f;

    [Tooltip("Формула для нахождения времени продажи загруженных товаров. p - общая выручка с продажи товаров, l - уровень игрока")]
    public Expression WaitTime = new Expression("round(p / (1 + 0.1 * l)) * 30");

    [Tooltip("количество рубинов для ускорения")]
    public int SpeedPrice = 5;

    public static event Action OnFestivalStart;

    public event Action OnAvailable;

    public static FestivalManager Instance { get; set; }

    /// <summary>
    /// Starts at the current time, so the stall counts as not waiting until a sale or a load moves
    /// it forward.
    /// </summary>
    public DateTime NextAvailable = DateTime.Now;

    protected List<ItemFlagged> items;
    private Coroutine routine;
    private Coroutine refreshRoutine;
    /// <summary>
    /// Cleared the first time GenerateItems adds FirstGenerationItems. It is saved only as the
    /// "isfirst" key when false, so on load the mere presence of that key restores false.
    /// </summary>
    private bool isFirst = true;

    public List<ItemFlagged> Items {
        // Created lazily with capacity SellItemsCount, which AddItem also uses as the hard limit
        // on stock size.
        get { return items ?? (items = new List<ItemFlagged>(SellItemsCount)); }
    }

    public bool IsAvailable {
        // The festival counts as available only while Festival.Instance has no job running.
        get { return !Festival.Instance.GotJob(); }
    }

    private void StartFestival() {
        if (IsAvailable) {
            // The wait uses the whole accumulated RewardCount, not only the latest sale, and both
            // calls evaluate the same inputs.
            NextAvailable = DateTime.Now.AddSeconds(GetWaitTimeForReward());
            Festival.Instance.StartJob(GetWaitTimeForReward());
            StartTimer();

            if (OnFestivalStart != null) {
                OnFestivalStart.Execute();
            }
            Statistics.TrackEvent("Info", "start", "festival");
        }
    }

    /// <summary>
    /// Previews the wait for a prospective sale by summing each item's sell price and passing the
    /// total through the same formula StartFestival uses.
    /// </summary>
    public int GetWaitTime(IList<Item> _items) {
        int price = 0;

        for (int i = _items.Count - 1; i >= 0; i--) {
            price += (int)GetSellPrice(_items[i]).Count;
        }

        return GetWaitTimeForReward(price);
    }

    private int GetWaitTimeForReward() {
        return GetWaitTimeForReward(RewardCount);
    }

    private int GetWaitTimeForReward(int cost) {
        var seconds = (int)WaitTime.Evaluate(new Expression.Arg("p", cost),
                                             new Expression.Arg("l", Mimenia.SDK.Player.Current.level));
        // Clamped to at least one second, so a zero reward or a non-positive expression result
        // still produces a short real wait.
        return Mathf.Max(1, seconds);
    }

    public bool IsPendingReward {
        get { return RewardCount > 0; }
    }

    public int RewardCount { get; set; }

    void StartTimer() {
        // Only one timer runs at a time. A running timer still honours a later NextAvailable
        // because it rereads the field on every tick.
        if (NextAvailable > DateTime.Now && routine == null) {
            routine = StartCoroutine(Timer());
        }
    }

    IEnumerator Timer() {
        var waiter = new WaitForSeconds(1);
        while (NextAvailable > DateTime.Now) {
            yield return waiter;
        }
        // Cleared before raising OnAvailable so that StartTimer can start a fresh coroutine from
        // inside a handler.
        routine = null;
        OnAvailable.Execute();
    }

    /// <summary>
    /// Maps a category to a per-item purchase cap: 0 for None, 5 for Resource and 3 for any other
    /// category.
    /// </summary>
    public int GetMaxBuyCount(ItemData _item) {
        if (_item == null) {
            return 0;
        } else {
            switch (_item.Category) {
                case ItemCategory.None:
                    return 0;
                case ItemCategory.Resource:
                    return 5;
                default:
                    return 3;
            }
        }
    }

    /// <summary>
    /// Decides how many of an item the stall stocks. It returns 0, meaning never stocked, for a
    /// null item, an item with no recipe, a recipe above the player's level, or a weightless item.
    /// </summary>
    protected int GetSellCount(ItemData _item) {
        if (_item == null || _item.Recipe == null || _item.Recipe.Level > Mimenia.SDK.Player.Current.level || _item.Weightless) {
            return 0;
        } else {
            switch (_item.Category) {
                case ItemCategory.None:
                case ItemCategory.Currency:
                    return 0;
                case ItemCategory.Tool:
                case ItemCategory.Resource:
                    return 1;
                default:
                    // Grows by one for every three levels the player is above the recipe, using
                    // integer division, and is capped at 5. Level 10 with recipe level 2 gives 1 +
                    // 8 / 3 = 3, and level 20 with recipe level 1 gives 1 + 6 = 7, capped to 5.
                    return Mathf.Min(5, 1 + (Mimenia.SDK.Player.Current.level - _item.Recipe.Level) / 3);
            }
        }
    }

    public Item GetBuyPrice(Item _item) {
        // The amount is the rounded BasicPrice * factor * count, and the three-argument Mathf.Max
        // also keeps it at least 1 and at least the item count. BasicPrice 10 with count 3 gives
        // 33, or 150 for a tool.
        return new Item(ItemDatabase.instance.basicCurrencyId, Mathf.Max(1,
                                                                         Mathf.RoundToInt(_item.Data.BasicPrice *
                                                                                          (_item.Category ==
                                                                                           ItemCategory.Tool
                                                                                                   ? toolBuyKoef
                                                                                                   : buyKoef) *
                                                                                          (int)_item.Count), (int)_item.Count));
    }

    /// <summary>
    /// Uses the same formula as GetBuyPrice with the lower sell factors. BasicPrice 10 with count 3
    /// gives 27, while BasicPrice 0 with count 3 still gives 3.
    /// </summary>
    public Item GetSellPrice(Item _item) {
        return new Item(ItemDatabase.instance.basicCurrencyId, Mathf.Max(1,
                                                                         Mathf.RoundToInt(_item.Data.BasicPrice *
                                                                                          (_item.Category ==
                                                                                           ItemCategory.Tool
                                                                                                   ? toolSellKoef
                                                                                                   : sellKoef) *
                                                                                          (int)_item.Count), (int)_item.Count));
    }

    public Result CanBuy(ItemFlagged _item) {
        if (!Items.Contains(_item)) {
            return Result.NotInTheList;
        }

        var priceValue = GetBuyPrice(_item);
        // Space is checked before money, so a player lacking both gets NotEnoughSpace.
        if (!Mimenia.SDK.Player.Current.Items.CanAddItem(_item.id, (int)_item.Count)) {
            return Result.NotEnoughSpace;
        }
        if (!Mimenia.SDK.Player.Current.Items.CanRemoveItem(priceValue)) {
            return Result.NotEnoughMoney;
        }

        return Result.Success;
    }

    public bool Buy(ItemFlagged _item, bool _forced = false) {
        var priceValue = GetBuyPrice(_item);

        // The unforced path maps each failure to a UI action and returns false. Success falls
        // through to the transfer below.
        if (!_forced) {
            var result = CanBuy(_item);
            switch (result) {
                case Result.NotEnoughMoney:
                    // Opens a payment flow for the shortfall. Its callback calls Buy again with
                    // _forced set, which skips every check and completes the purchase.
                    Payment.Pay(priceValue, () => {
                                                Buy(_item, true);
                                            }, null, null, "Payment.Pay");
                    return false;
                case Result.NotEnoughSpace:
                    UIExtendStorageInterface.Show();
                    return false;
                case Result.NotInTheList:
                    return false;
            }
        }

        Mimenia.SDK.Player.Current.Items.AddItem(_item, Festival.Instance.MapObject, ProcessMethod.Reject);
        Mimenia.SDK.Player.Current.Items.RemoveItem(priceValue, (int)priceValue.Count, Festival.Instance.MapObject);
        // Marks the stock entry as bought. The flag is persisted with the item under "b".
        _item.IsBought = true;

        Statistics.TrackEvent("Info", "buy_on_fest", _item.name, "count", (int)_item.Count);
        return true;
    }

    public bool CanSell(Item _item) {
        return Mimenia.SDK.Player.Current.Items.CanRemoveItem(_item);
    }

    public bool CanSell(IList<Item> _item) {
        if (_item.Count == 0) {
            return false;
        }

        // Runs the list through AddItemsToListWithoutDuplicates first, so each resulting entry is
        // checked once against the inventory.
        List<Item> items = PlayerItems.AddItemsToListWithoutDuplicates(_item, null);

        foreach (Item item in items) {
            if (!CanSell(item)) {
                return false;
            }
        }

        return true;
    }

    public bool Sell(IList<Item> _items, bool _forced = false) {
        // A forced sell skips the inventory check entirely.
        if (!_forced && !CanSell(_items)) {
            return false;
        }

        foreach (var item in _items) {
            var priceValue = GetSellPrice(item);

            Mimenia.SDK.Player.Current.Items.RemoveItem(item, Festival.Instance.MapObject, "festival");
            // The reward accumulates and is cleared only by GetReward().
            RewardCount += (int)priceValue.Count;
        }
        // StartFestival does nothing while a job is already running, so sales made during a wait
        // add to the reward without changing the timer.
        StartFestival();
        return true;
    }

    public bool GetReward(Item _item) {
        if (!Mimenia.SDK.Player.Current.Items.AddItem(_item, Festival.Instance.MapObject, ProcessMethod.Replace)) {
            return false;
        }
        return true;
    }

    public bool GetReward() {
        // Pays the whole pending RewardCount as coins.
        var reward = new Item(Mimenia.SDK.Player.Current.Items.Coins.id, RewardCount);
        if (!Mimenia.SDK.Player.Current.Items.AddItem(reward, Festival.Instance.MapObject, ProcessMethod.Replace)) {
            return false;
        }

        // Reset only after AddItem succeeds, so a refused payout leaves the reward pending for a
        // later attempt.
        RewardCount = 0;

        return true;
    }

    public bool GotReward() {
        return RewardCount > 0;
    }

    public void SpeedUp() {
        // Returns early when the wait has already passed.
        if (NextAvailable < DateTime.Now) {
            return;
        }

        NextAvailable = DateTime.Now;
        // Stops the polling coroutine and raises OnAvailable immediately instead of waiting up to
        // a second for the next tick.
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
            OnAvailable.Execute();
        }
    }

    /// <summary>
    /// Builds the stock in this order: the first-generation items once, then one random tool if it
    /// is stockable, then random non-tool items. AddItem caps the total at SellItemsCount.
    /// </summary>
    public void GenerateItems() {
        Items.Clear();

        if (isFirst) {
            isFirst = false;
            foreach (var item in FirstGenerationItems) {
                AddItem(new ItemFlagged(item));
            }
        }

        // A tool whose GetSellCount is 0, including a null pick, is simply left out.
        var tool = (ItemData)ItemDatabase.instance.getByCategory(ItemCategory.Tool).GetRandom<DatabaseEntry>(null);
        if (GetSellCount(tool) > 0) {
            AddItem(new ItemFlagged(tool, GetSellCount(tool)));
        }

        // Builds the pool of every stockable non-tool entry with its GetSellCount as the amount.
        // Each entry is removed once picked, so the stock has no repeats.
        var slots = new List<Item>(ItemDatabase.instance.entries.Count);
        foreach (ItemData item in ItemDatabase.instance.entries) {
            var count = GetSellCount(item);

            if (count <= 0 || item.Category == ItemCategory.Tool) {
                continue;
            }

            slots.Add(new Item(item, count));
        }

        while (Items.Count < SellItemsCount) {
            var slot = slots.GetRandom<Item>(null);
            // A null pick ends filling early, leaving the stock shorter than SellItemsCount.
            if (slot == null) {
                break;
            }
            slots.Remove(slot);

            if (!AddItem(new ItemFlagged(slot))) {
                break;
            }
        }
    }

    private bool AddItem(ItemFlagged _item) {
        if (Items.Count >= SellItemsCount) {
            return false;
        }

        Items.Add(_item);
        return true;
    }

    /// <summary>
    /// Returns null, so nothing is written, for a non-current player or one below Level.
    /// </summary>
    private JsonObject OnSerialize(Mimenia.SDK.Player _player) {
        if (!_player.IsCurrent() || _player.level < Level) {
            return null;
        }

        var obj = new JsonObject();
        if (NextAvailable > DateTime.Now) {
            obj["t"] = NextAvailable.ToBinary();
        }
        // Regenerates the stock before writing it if any restock hour has been reached, at most
        // once per save.
        foreach (int hour in RestockHours) {
            if (_player.IsTimeReachedNow(hour)) {
                GenerateItems();
                break;
            }
        }
        if (items != null && items.Count > 0) {
            var savedItems = new JsonArray(items.Count);
            foreach (var item in items) {
                savedItems.Add(item.Serialize());
            }

            obj["g"] = savedItems;
        }

        // The reward is written even when zero, while "t" and "g" are written only when a wait is
        // running or stock exists.
        obj["r"] = RewardCount;
        if (!isFirst) {
            obj["isfirst"] = isFirst;
        }
        return obj;
    }

    private void OnDeserialize(Mimenia.SDK.Player _player, JsonObject _jsonObject) {
        if (!_player.IsCurrent()) {
            return;
        }

        // Stops any running timer before NextAvailable is replaced, so TryCall can start one for
        // the loaded value.
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }

        NextAvailable = _jsonObject != null && _jsonObject.ContainsKey("t")
                            ? DateTime.FromBinary(_jsonObject.Get("t", 0L))
                            : DateTime.Now;

        // Below Level, only the wait end is restored. Stock and reward keep their current values.
        if (_player.level < Level) {
            return;
        }
        if (_jsonObject != null && _jsonObject.ContainsKey("isfirst")) {
            isFirst = false;
        }

        bool process = false;
        foreach (int hour in RestockHours) {
            if (_player.IsTimeReachedOffline(hour)) {
                process = true;
                break;
            }
        }
        // A restock hour passed while offline, or missing save data, leads to fresh stock.
        // Otherwise the saved "g" entries are restored, and the stock is empty if "g" is absent.
        if (!process && _jsonObject != null) {
            Items.Clear();
            JsonArray savedItems = _jsonObject.Get("g", (JsonArray)null);
            if (savedItems != null) {
                foreach (object item in savedItems) {
                    Items.Add(new ItemFlagged((JsonObject)item));
                }
            }
        } else {
            GenerateItems();
        }

        RewardCount = _jsonObject.Get("r", 0);
        TryCall();
        // The field is set here, but RefreshImport updates only its own parameter of the same
        // name.
        closestHour = Clocks.GetClosestHour(Instance.RestockHours);
        this.StartCoroutine(RefreshImport(closestHour), ref refreshRoutine);
    }

    /// <summary>
    /// Either resumes the timer for a wait still running, or fills empty stock and raises
    /// OnAvailable straight away.
    /// </summary>
    void TryCall() {
        if (NextAvailable > DateTime.Now) {
            StartTimer();
        } else {
            if (Items == null || Items.Count == 0) {
                GenerateItems();
            }
            OnAvailable.Execute();
        }
    }

    private void Awake() {
        Instance = this;
        if (!string.IsNullOrEmpty(SaveKey)) {
            PlayerData.SerializationSubscribe<JsonObject>(SaveKey, OnSerialize, OnDeserialize);
        }
        // Raised once at startup so that listeners can refresh before any saved state has been
        // loaded.
        OnAvailable.Execute();

        Mimenia.SDK.Player.OnLevelUp += OnPlayerLevelUp;
    }

    private void OnPlayerLevelUp(Mimenia.SDK.Player player) {
        // Fires only on the exact level that unlocks the festival, not on later level-ups.
        if (player.level == Level) {
            GenerateItems();
            TryCall();
        }
    }

    int closestHour;

    /// <summary>
    /// Polls once a second for as long as it runs. Each time the tracked hour is reached it
    /// regenerates the stock and moves on to the next closest restock hour.
    /// </summary>
    public IEnumerator RefreshImport(int closestHour) {
        var sec = new WaitForSeconds(1);
        while (true) {
            if (Mimenia.SDK.Player.Current.IsTimeReachedNow(closestHour)) {
                GenerateItems();
                closestHour = Clocks.GetClosestHour(RestockHours);
            }
            yield return sec;
        }
    }

    private void OnDestroy() {
        if (!string.IsNullOrEmpty(SaveKey)) {
            PlayerData.SerializationUnsubscribe(SaveKey);
        }
        Mimenia.SDK.Player.OnLevelUp -= OnPlayerLevelUp;
    }

    /// <summary>
    /// A stock entry with a bought flag that Serialize and the JsonObject constructor round-trip
    /// under "b".
    /// </summary>
    public class ItemFlagged : Item {
        public bool IsBought;

        public ItemFlagged(int id, int pCount) : base(id, pCount) { }
        public ItemFlagged(Item _item) : base(_item) { }
        public ItemFlagged(ItemData _data, int _count) : base(_data, _count) { }
        public ItemFlagged(JsonObject jData) : base(jData) {
            IsBought = jData.Get("b", false);
        }

        public override JsonObject Serialize() {
            JsonObject obj = base.Serialize();
            obj["b"] = IsBought;
            return obj;
        }
    }

    /// <summary>
    /// CanBuy returns these in check order: list membership, then space, then money.
    /// </summary>
    public enum Result {
        Success,
        NotInTheList,
        NotEnoughSpace,
        NotEnoughMoney,
    }
}
